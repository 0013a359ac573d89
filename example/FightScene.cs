/*
 * The fight scene ("FightScene", as the levels' sceneName names it) as its scene file would hold
 * it: the menu's singletons, the pools with every prefab spawned from them (units and enemies with
 * their animator states and event wiring, effects, sounds, arrows, health bars), the two bases, the
 * camera, the HUD, the enemy waves, the six support skills (inactive) and the animated props.
 * Player units and the player's base are on layer 8 at the left, enemies and their base on layer 9.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Create builds every object of the fight as an inactive root or a child of one, wires components
/// to each other through fields and event listeners, and only at its end activates the roots in
/// three Activate calls. The menu's shared builders come from MenuScene, so the fight gets the same
/// analytics, sprite tool, music and notice objects under the same names.
/// </summary>
public static class FightScene
{
	/// <summary>
	/// Layer numbers set on game objects; the masks below shift them, so 1 &lt;&lt; PlayerLayer is
	/// 256 and 1 &lt;&lt; EnemyLayer is 512.
	/// </summary>
	public const int PlayerLayer = 8;
	public const int EnemyLayer = 9;
	/// <summary>
	/// Half the distance between the bases: the player's base stands at x = -20 and the enemy's at
	/// x = 20, and each side's spawn point sits 4 inside its base, at -16 and 16.
	/// </summary>
	public const float BaseX = 20f;

	public static void Create()
	{
		// The analytics object is activated on its own, before the level data is loaded and before
		// anything else in the scene is built; every other root waits until the end of Create.
		GameObject analytics = MenuScene.Analytics();
		Build.Activate(analytics);
		LoadLevelData();

		GameObject canvas = Build.Obj("Canvas2D");
		// Layer 5 is Unity's built-in UI layer.
		canvas.layer = 5;
		MenuScene.Notices(canvas);

		// The pool names and prefab names are the ones the components below ask for: CallMinion
		// uses the "Unit" pool, and effectName, boomName, bulletName and the animator voice states
		// name prefabs such as "Slash" for every melee unit, "StunHit" for the mace and "BaseBoom"
		// for the enemy base.
		GameObject[] pools =
		{
			Pool("Unit", Units()),
			Pool("Effect", Effect("BornSmoke", 1f), Effect("Slash", 0.5f), Effect("StunHit", 0.5f), Effect("Recovery", 1f),
				Effect("ThunderSingle", 0.5f), Effect("RasieDeadEffect", 1f), Effect("SubstituteHit", 0.5f), Effect("BaseBoom", 2f)),
			Pool("Bullet", Arrow()),
			Pool("UI", HealthBar()),
			Pool("AudioPool", Voice("Sword"), Voice("Bow"), Voice("Mace"), Voice("Goblin"), Voice("Orc"), Voice("Shaman"),
				Voice("Summon"), Voice("Raise"), Voice("Recovery"), Voice("ThunderSingle"))
		};

		Heath playerBase = Base("PlayerBase", -BaseX, PlayerLayer);
		Heath enemyBase = Base("EnemyBase", BaseX, EnemyLayer);
		// Only the enemy base gets a Building, so only its death plays "BaseBoom"; the player's
		// base death goes instead to the enemy manager's GameOver further down.
		Building building = enemyBase.gameObject.AddComponent<Building>();
		building.boomName = "BaseBoom";
		enemyBase.OnDeathEvent.AddPersistentListener(building.OnDeath);

		GameObject unitTool = Build.Obj("UnitPoolManagerTool");
		unitTool.AddComponent<UnitPoolManagerTool>();

		GameObject rig = Build.Obj("CameraControl");
		// The rig stands 12 up and 16 back, pitched down 40 degrees; the camera is a child with no
		// local offset, so it takes the rig's pose. The minX and maxX of -15 and 15 lie inside the
		// bases at ±20.
		rig.transform.position = new Vector3(0f, 12f, -16f);
		rig.transform.rotation = Quaternion.Euler(40f, 0f, 0f);
		GameObject cam = Build.Obj("Main Camera", rig);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraControl control = rig.AddComponent<CameraControl>();
		control.cameraMoveSpeed = 1f;
		control.minX = -15;
		control.maxX = 15;

		GameObject shake = Build.Obj("CameraShake");
		// The shake targets the camera child, while CameraControl sits on the rig.
		shake.AddComponent<CameraShake>().shakeCamera = cam.transform;

		GameObject indicator = Indicators();

		GameObject hud = Build.Obj("HUD");
		hud.layer = 5;
		GameObject buttons = Build.Obj("UnitButtons", hud);
		GameObject hudObj = Build.Obj("HUDManager");
		// The player's spawn point is a child of the HUD manager, not of the HUD, and is set in
		// world space to x = -16, four in front of the player's base.
		GameObject playerBorn = Build.Obj("BornPos", hudObj);
		playerBorn.transform.position = new Vector3(-BaseX + 4f, 0f, 0f);
		HUDManager hudManager = hudObj.AddComponent<HUDManager>();
		hudManager.bornPos = playerBorn.transform;
		// Each manager's default target is the opposite side's base: the HUD manager's is the
		// enemy base, the enemy manager's the player base.
		hudManager.defaultTarget = enemyBase.gameObject;
		// The button prefab is built here and handed over with the UnitButtons object under the
		// HUD as its parent.
		hudManager.unitCreateUIPref = UnitButton();
		hudManager.unitCreateUIParent = buttons;

		GameObject enemyObj = Build.Obj("EnemyManager");
		GameObject enemyBorn = Build.Obj("BornPos", enemyObj);
		enemyBorn.transform.position = new Vector3(BaseX - 4f, 0f, 0f);
		EnemyManager enemies = enemyObj.AddComponent<EnemyManager>();
		// The enemy manager's flag is set here, while its object stays inactive until the last
		// Activate call.
		enemies.active = true;
		enemies.defaultTarget = playerBase.gameObject;
		enemies.bornPos = enemyBorn;
		playerBase.OnDeathEvent.AddPersistentListener(enemies.GameOver);

		Skills();

		// Activation order: the menu singletons and the canvas first, then the pools, then the
		// bases, managers, camera, HUD, indicators and props; the objects made by Skills are in
		// none of these calls.
		Build.Activate(MenuScene.SpriteTool(), MenuScene.Music(), canvas);
		Build.Activate(pools);
		Build.Activate(playerBase.gameObject, enemyBase.gameObject, unitTool, rig, shake, indicator, hud, hudObj, enemyObj, Props());
	}

	/// <summary>
	/// What the menu does before it loads the fight, for a fight started on its own.
	/// </summary>
	static void LoadLevelData()
	{
		PlayerSaveManager save = PlayerSaveManager.instance;
		// The save is loaded only when none is held yet, so a save already loaded is kept.
		if (save.PlayerSave == null)
		{
			save.LoadSaveData();
		}
		// When no level is selected, Level1 is selected and its scene config loaded; a level
		// already selected keeps its config untouched here.
		if (string.IsNullOrEmpty(save.CurrentSelectLevel))
		{
			save.SetCurrentSelectLevel("Level1");
			LoadConfigTool.instance.LoadSceneConfig("Level1");
		}
	}

	/// <summary>
	/// Makes an inactive pool root whose pool name equals its object name; the prefabs are
	/// registered as transforms in argument order.
	/// </summary>
	static GameObject Pool(string poolName, params GameObject[] prefabs)
	{
		GameObject go = Build.Obj(poolName);
		SpawnPool pool = go.AddComponent<SpawnPool>();
		pool.poolName = poolName;
		foreach (GameObject prefab in prefabs)
		{
			pool.prefabs.Add(prefab.transform);
		}
		return go;
	}

	static GameObject Effect(string name, float duration)
	{
		GameObject go = GameObject.CreatePrefab(name);
		// The duration sets how long the effect's particle system runs, e.g. 2 seconds for
		// BaseBoom against 0.5 for Slash.
		go.AddComponent<ParticleSystem>().duration = duration;
		return go;
	}

	static GameObject Voice(string name)
	{
		GameObject go = GameObject.CreatePrefab(name);
		// Each voice clip bears the prefab's name and lasts 0.5 seconds.
		go.AddComponent<AudioSource>().clip = new AudioClip(name, 0.5f);
		return go;
	}

	static GameObject Arrow()
	{
		GameObject go = GameObject.CreatePrefab("Arrow");
		VBullet bullet = go.AddComponent<VBullet>();
		// H0002's BulletAttack asks for this prefab by the name "Arrow".
		bullet.speed = 20f;
		bullet.arcHeight = 2f;
		return go;
	}

	static GameObject HealthBar()
	{
		GameObject go = GameObject.CreatePrefab("HealthBar");
		Image fill = Build.Image("Fill", go);
		go.AddComponent<HealthBar>().fillImage = fill;
		return go;
	}

	static GameObject UnitButton()
	{
		GameObject go = GameObject.CreatePrefab("UnitButton");
		Image icon = Build.Image("Icon", go);
		Image mask = Build.Image("CooldownMask", go);
		Text point = Build.Text("Point", go);
		UnitCreateUI ui = go.AddComponent<UnitCreateUI>();
		ui.unitIcon = icon;
		ui.cooldownMask = mask;
		ui.pointText = point;
		// A click and a long press both call InstanceObj, so tapping and holding take the same
		// path.
		RepeatPressEventTrigger press = go.AddComponent<RepeatPressEventTrigger>();
		press.onClick.AddPersistentListener(ui.InstanceObj);
		press.onLongPress.AddPersistentListener(ui.InstanceObj);
		return go;
	}

	static Heath Base(string name, float x, int layer)
	{
		GameObject go = Build.Obj(name);
		// Bases are tagged "Building" and sit on their side's layer, so they fall inside the
		// opposite side's attackLayer mask, e.g. 256 for enemy units against the player's base on
		// layer 8.
		go.tag = "Building";
		go.layer = layer;
		go.transform.position = new Vector3(x, 0f, 0f);
		go.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
		Heath heath = go.AddComponent<Heath>();
		heath.health = 1000f;
		return heath;
	}

	/// <summary>
	/// The unit and enemy prefabs, one per config id, with their attack and skill components.
	/// </summary>
	static GameObject[] Units()
	{
		UnitBase h1 = Melee("H0001", true, "Sword", null);
		// H0002 and H0003 are built with Unit, not Melee, so they carry no DirectAttack: H0002
		// gets BulletAttack and H0003 ParalysisDirectAttack with the StunHit effect and a 1 second
		// stun.
		UnitBase h2 = Unit("H0002", true, "Bow", null);
		BulletAttack bow = h2.gameObject.AddComponent<BulletAttack>();
		bow.bulletName = "Arrow";
		h2.attackEvent.AddListener(bow.AttackEvent);
		UnitBase h3 = Unit("H0003", true, "Mace", null);
		ParalysisDirectAttack mace = h3.gameObject.AddComponent<ParalysisDirectAttack>();
		mace.effectName = "StunHit";
		mace.paralysisTime = 1f;
		h3.attackEvent.AddListener(mace.AttackEvent);

		UnitBase e1 = Melee("E0001", false, "Goblin", null);
		// Passing a skill voice gives E0002 and E0003 a Skill animator state, a hidden SkillEffect
		// child and hasCycleSkill; their skill cycle times are 15 and 12 seconds.
		UnitBase e2 = Melee("E0002", false, "Orc", "Raise");
		e2.skillCycleTime = 15f;
		RasieAllDead raise = e2.gameObject.AddComponent<RasieAllDead>();
		// The raise mask is the enemy layer, 1 << 9 = 512, the Orc's own side.
		raise.deadLayer = 1 << EnemyLayer;
		e2.skillEvent.AddPersistentListener(raise.RasieDead);
		UnitBase e3 = Melee("E0003", false, "Shaman", "Summon");
		e3.skillCycleTime = 12f;
		CallMinion call = e3.gameObject.AddComponent<CallMinion>();
		// The Shaman's summon asks for three E0001 from the same "Unit" pool that holds these
		// prefabs.
		call.poolName = "Unit";
		call.minionName = "E0001";
		call.minionNum = 3;
		e3.skillEvent.AddPersistentListener(call.Minion);
		return new[] { h1.gameObject, h2.gameObject, h3.gameObject, e1.gameObject, e2.gameObject, e3.gameObject };
	}

	static UnitBase Melee(string id, bool player, string voice, string skillVoice)
	{
		UnitBase unit = Unit(id, player, voice, skillVoice);
		DirectAttack attack = unit.gameObject.AddComponent<DirectAttack>();
		attack.effectName = "Slash";
		unit.attackEvent.AddListener(attack.AttackEvent);
		return unit;
	}

	/// <summary>
	/// A unit prefab: animator states Attack, Skill (with a skill voice), Death, Stun and Respawn,
	/// the agent, the mover, UnitBase and Heath whose death runs UnitBase.OnDeath.
	/// </summary>
	static UnitBase Unit(string id, bool player, string voice, string skillVoice)
	{
		GameObject go = GameObject.CreatePrefab(id);
		go.layer = player ? PlayerLayer : EnemyLayer;
		GameObject born = Build.Obj("BulletBornPos", go);
		// Arrow start point, 1.5 up and 0.5 forward of the unit's origin in its local space.
		born.transform.localPosition = new Vector3(0f, 1.5f, 0.5f);
		GameObject effect = null;
		// skillVoice doubles as the switch for the whole skill: without it there is no SkillEffect
		// child, no Skill state and hasCycleSkill stays false.
		if (skillVoice != null)
		{
			effect = Build.Hidden("SkillEffect", go);
			effect.AddComponent<ParticleSystem>();
		}

		Animator anim = go.AddComponent<Animator>();
		anim.AddState("Attack", new StateMachineBehaviour[] { new EnterStatePlayVoice { voiceName = voice } }, "Attack");
		if (skillVoice != null)
		{
			anim.AddState("Skill", new StateMachineBehaviour[] { new EnterStatePlayVoice { voiceName = skillVoice } }, "Skill", "SkillOver");
		}
		anim.AddState("Death", new StateMachineBehaviour[] { new RandomStateValueFloat { valueName = "DeathType", maxLength = 2 } });
		anim.AddState("Stun", null);
		anim.AddState("Respawn", null);
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<UnitNavMeshMove>();
		UnitBase unit = go.AddComponent<UnitBase>();
		// Player units aim at layer 9 and enemies at layer 8: for H0001 attackLayer becomes 1 << 9
		// = 512, for E0001 1 << 8 = 256.
		unit.attackLayer = 1 << (player ? EnemyLayer : PlayerLayer);
		unit.bulletBornPos = born.transform;
		unit.hasCycleSkill = skillVoice != null;
		unit.skillEffectObj = effect;
		Heath heath = go.AddComponent<Heath>();
		heath.OnDeathEvent.AddPersistentListener(unit.OnDeath);
		go.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		return unit;
	}

	/// <summary>
	/// IndicatorTool, out of sight; element 0 is unused, 1 the click and 2 the drag indicator.
	/// </summary>
	static GameObject Indicators()
	{
		GameObject go = Build.Obj("IndicatorTool");
		go.transform.position = new Vector3(-100f, -100f, -100f);
		GameObject[] array = new GameObject[3];
		string[] names = { "NoIndicator", "ClickIndicator", "DragIndicator" };
		// Each indicator image uses its own name as its sprite name and starts inactive; the array
		// index fixes which one is which.
		for (int i = 0; i < 3; i++)
		{
			array[i] = Build.Image(names[i], go, names[i]).gameObject;
			array[i].SetActive(false);
		}
		go.AddComponent<IndicatorTool>().indicatorArray = array;
		return go;
	}

	/// <summary>
	/// The support skills, named by id, inactive in the middle of the field until Setup; their
	/// damage and range are the skill config's first level, but the decoy and the single thunder
	/// reach farther (8 and 10), to the enemies near the middle; cycle and life times are the
	/// scene's. The fire bomb's animator starts in its "Attack" state, whose event burns.
	/// </summary>
	static void Skills()
	{
		const int enemies = 1 << EnemyLayer;
		// All six skill objects go on the player layer; only the recovery skill aims at it, with
		// mask 256, while the others take the enemy mask 512.
		GameObject bomb = Skill("S0001", PlayerLayer);
		Animator fire = bomb.AddComponent<Animator>();
		fire.AddState("Attack", null, "Attack");
		fire.SetDefaultState("Attack");
		// Setup's arguments are damage, cycle time, life time, once, range width and height, and
		// target mask: the fire bomb does 50 over a 5 by 5 box with cycle and life time 0.
		Setup(bomb.AddComponent<FireBombSupport>(), 50f, 0f, 0f, false, 5f, 5f, enemies);

		Setup(Skill("S0002", PlayerLayer).AddComponent<FireWallSupport>(), 10f, 1f, 5f, false, 3f, 12f, enemies);

		ThunderMagicSupport thunder = Skill("S0003", PlayerLayer).AddComponent<ThunderMagicSupport>();
		thunder.paralysisTime = 2f;
		// Both thunder skills are once: the area one does 40 with a 2 second stun over a 6 by 6
		// box, the single one 60 over 10 by 10.
		Setup(thunder, 40f, 0.2f, 1f, true, 6f, 6f, enemies);

		GameObject decoy = Skill("S0004", PlayerLayer);
		Animator anim = decoy.AddComponent<Animator>();
		anim.AddState("Hit", null);
		SubstituteSupport substitute = decoy.AddComponent<SubstituteSupport>();
		substitute.anim = anim;
		substitute.hitEffectName = "SubstituteHit";
		Setup(substitute, 5f, 1f, 10f, false, 8f, 8f, enemies);
		Heath heath = decoy.AddComponent<Heath>();
		// The decoy's Heath is marked invincible, and its hits go to SubstituteSupport.OnHit,
		// which has the decoy's Hit animator state and the SubstituteHit effect.
		heath.invincible = true;
		heath.OnHitEvent.AddPersistentListener(substitute.OnHit);
		decoy.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);

		Setup(Skill("S0005", PlayerLayer).AddComponent<RecoverySupport>(), 30f, 0f, 1f, false, 8f, 8f, 1 << PlayerLayer);
		Setup(Skill("S0006", PlayerLayer).AddComponent<ThunderMagicSingleSupport>(), 60f, 0.2f, 1f, true, 10f, 10f, enemies);
	}

	static GameObject Skill(string id, int layer)
	{
		GameObject go = Build.Obj(id);
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// rangeBox takes x and y as its width and height and always has z = 0, e.g. (8, 8, 0) for the
	/// decoy.
	/// </summary>
	static void Setup(SupportSkillBase skill, float damage, float cycleTime, float lifeTime, bool once, float x, float y, int attackLayer)
	{
		skill.damage = damage;
		skill.cycleTime = cycleTime;
		skill.lifeTime = lifeTime;
		skill.once = once;
		skill.rangeBox = new Vector3(x, y, 0f);
		skill.attackLayer = attackLayer;
	}

	static GameObject Props()
	{
		// The props root holds a flag with ySpeed 90 over the player's base, a torch scaling at
		// random between 0.8 and 1.2 at the enemy base, and a glow easing between 0.9 and 1.1 at
		// the player's base.
		GameObject go = Build.Obj("Props");
		GameObject flag = Build.Obj("Flag", go);
		flag.transform.position = new Vector3(-BaseX, 5f, 0f);
		flag.AddComponent<RotationTools>().ySpeed = 90f;
		GameObject torch = Build.Obj("Torch", go);
		torch.transform.position = new Vector3(BaseX, 3f, -3f);
		ScaleTools flicker = torch.AddComponent<ScaleTools>();
		flicker.isRandom = true;
		flicker.minLimit = 0.8f;
		flicker.maxLimit = 1.2f;
		GameObject glow = Build.Obj("Glow", go);
		glow.transform.position = new Vector3(-BaseX, 3f, -3f);
		ScaleTools pulse = glow.AddComponent<ScaleTools>();
		pulse.isSlerp = true;
		pulse.minLimit = 0.9f;
		pulse.maxLimit = 1.1f;
		return go;
	}
}
