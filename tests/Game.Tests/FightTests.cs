/*
 * What the fight scene does, played through the host's FightScene, then the rules and error
 * paths that it rests on.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
	/// <summary>
	/// Takes a unit from the pool at (x, 0, 0) and sets its stats. Ids starting with 'E' get the
	/// current level's enemy values from the scene config. All others get index 0 of the unit
	/// table's health and damage lists, which is 120 and 15 for H0001, the level-one values. An
	/// empty id throws IndexOutOfRangeException at id[0].
	/// </summary>
	static UnitBase Spawn(string id, float x)
	{
		UnitBase unit = UnitPoolManagerTool.instance.SpawnUnit(id, new Vector3(x, 0f, 0f)).GetComponent<UnitBase>();
		if (id[0] == 'E')
		{
			LoadConfigTool.instance.GetCurrentSceneUnitAttribute(id, out float health, out float damage, out float range, out float speed, out float attackSpeed);
			unit.SetupData(health, damage, range, speed, attackSpeed);
		}
		else
		{
			UnitConfigDataHolder.UnitProduceData data = LoadConfigTool.instance.dataHolder.unitConfig.unit[id];
			unit.SetupData(data.health[0], data.damage[0], data.attackRange, data.speed, data.attackSpeed);
		}
		return unit;
	}

	/// <summary>
	/// Find gives null for a name not in the scene, so this helper then throws
	/// NullReferenceException; tests that expect absence call Find directly.
	/// </summary>
	static Heath Heath(string name)
	{
		return Find(name).GetComponent<Heath>();
	}

	static float X(string name)
	{
		return Find(name).transform.position.x;
	}

	/// <summary>
	/// The level is picked in the save and its config loaded before the scene load, so the fight
	/// plays that level. Invincibility is set after the load, once PlayerBase exists, because a
	/// fallen base stops the waves and these tests wait 30 s and more.
	/// </summary>
	static void StartLevel(string level)
	{
		PlayerSaveManager.instance.SetCurrentSelectLevel(level);
		LoadConfigTool.instance.LoadSceneConfig(level);
		Run("load FightScene");
		Heath("PlayerBase").invincible = true;
	}

	[Fact]
	public async Task EnemyWaves_ComeFromTheLevelWithSmokeAndTheBaseHasThePlayersLevelHp()
	{
		Start("FightScene");
		// Player level 2 gives the base 1200 health, against the 1000 of level 1 on the menu's
		// level-up panel.
		Save.lv = 2;
		Run("load FightScene", "wait 1");
		Assert.Equal(1200f, Heath("PlayerBase").health);
		// Spawned objects are named by id plus a three-digit spawn count, so E0001002 is the
		// second E0001.
		Assert.True(Active("E0001001") && Active("E0001002") && Active("BornSmoke001"));
		Assert.Equal(60f, Heath("E0001002").health);
		Assert.Equal(16f, X("BornSmoke001"));
		Assert.True(Active("E0001004"));
		// the next group is one pick of 1 point: 3 s
		Run("wait 2.9");
		Assert.False(Active("E0001005"));
		Run("wait 0.3");
		Assert.True(Active("E0001005"));
		// three picks a roll, but two kinds of one enemy each: the roll takes both and ends
		Start("FightScene");
		LoadConfigTool.instance.LoadSceneConfig("Level2");
		LevelConfigData level = LoadConfigTool.instance.CurrentSceneConfig;
		// The config is edited after LoadSceneConfig and before the scene load, so the fight plays
		// with the edited values.
		level.randomNumMin = level.randomNumMax = 3;
		level.unit["E0001"].num = level.unit["E0002"].num = 1;
		// Task.Run plus WaitAsync turn a roll that keeps waiting for a third pick into a
		// TimeoutException after 10 s instead of a hung run.
		await Task.Run(() => Run("load FightScene", "wait 1.1")).WaitAsync(TimeSpan.FromSeconds(10));
		Assert.True(Active("E0001002") && Active("E0002001"));
	}

	[Fact]
	public void UnitButton_SpendsPointsAndSpawnsTheUnitsOfTheCardLevel()
	{
		Start("FightScene");
		// Card level 2 gives the bought swordsmen 140 health and 18 damage, one step of +20 and +3
		// above level one.
		Save.unlockedArmy["H0001"] = 2;
		Run("load FightScene");
		HUDManager hud = Find("HUDManager").GetComponent<HUDManager>();
		// One click takes the HUD from 5 points to 2, matching the 3 on the Point text.
		Assert.Equal(new[] { "5", "3" }, new[] { hud.CurrentPoint.ToString(), Text("Point") });
		Run("click H0001 InstanceObj", "wait 0.1");
		Assert.Equal(2, hud.CurrentPoint);
		Assert.Equal(1f / 3f, Find("CooldownMask").GetComponent<Image>().fillAmount, 2);
		// One click spawns a pair, H0001001 and H0001002; the x of -16 is checked after rounding.
		UnitBase unit = Find("H0001002").GetComponent<UnitBase>();
		Assert.Equal(new[] { 140f, 18f, -16f }, new[] { unit.GetComponent<Heath>().health, unit.damage, MathF.Round(unit.transform.position.x) });
		Assert.True(Active("BornSmoke002"));
		Run("click H0001 InstanceObj", "wait 1.9");
		// With 2 points, under the cost of 3, the second click spawns nothing.
		Assert.Null(Find("H0001003"));
		Assert.InRange(Find("H0001").transform.localScale.x, 1.01f, 1.2f);
		Run("wait 20");
		Assert.Equal(10, hud.CurrentPoint);
	}

	[Fact]
	public void BoughtSwordsmen_FightTheNearestEnemyThatLiesDeadThenGoesBackToThePool()
	{
		Start("FightScene");
		// SetActive switches the level waves off, so only hand-spawned enemies fight; a second
		// call switches them back on.
		Run("click EnemyManager SetActive");
		Spawn("E0001", -8f);
		Run("click H0001 InstanceObj", "wait 1.5");
		Assert.True(Active("Slash001"));
		// The goblin's 60 health minus one 15-damage swordsman hit is 45, and its bar reads 45 /
		// 60 = 0.75, placed at the goblin's position plus the bar's offset.
		Assert.Equal(45f, Heath("E0001001").health);
		HealthBar bar = Find("HealthBar003").GetComponent<HealthBar>();
		Assert.Equal(0.75f, bar.fillImage.fillAmount);
		Assert.Equal(Find("E0001001").transform.position + bar.offset, bar.transform.position);
		Run("wait 2");
		GameObject dead = Find("E0001001");
		Assert.Equal("Death", dead.tag);
		Assert.False(bar.gameObject.activeSelf);
		// The corpse stays active through the next 3.5 s and is deactivated within 0.6 s after
		// that, back in the pool.
		Run("wait 3.5");
		Assert.True(dead.activeSelf);
		Run("wait 0.6");
		Assert.False(dead.activeSelf);
	}

	[Fact]
	public void Shaman_SummonsThreeGoblinsWithTheirStatsEverySkillCycle()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		Spawn("E0003", 0f);
		// The first summon falls between 11.9 s and 12.2 s; the second, 12 s later, brings the
		// goblin count to six.
		Run("wait 11.9");
		Assert.Null(Find("E0001001"));
		Run("wait 0.3");
		Assert.True(Active("Summon001"));
		foreach (string minion in new[] { "E0001001", "E0001002", "E0001003" })
		{
			Assert.InRange(Math.Abs(X(minion)), 0f, 3f);
			Assert.Equal(60f, Heath(minion).health);
		}
		Run("wait 12");
		Assert.True(Active("E0001006"));
	}

	[Fact]
	public void FireBomb_SetupBurnsTheEnemiesInItsRadiusOnce()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		Spawn("E0002", 3f);
		Spawn("E0002", 7f);
		Run("click S0001 Setup", "wait 1");
		// E0002 starts at 200 health: the one at x = 3 took a single 50 burn, and the one at x = 7
		// lay outside the radius.
		Assert.Equal(new[] { 150f, 200f }, new[] { Heath("E0002001").health, Heath("E0002002").health });
	}

	[Fact]
	public void EnemyBaseDeath_SpawnsItsExplosionAndRemovesTheBase()
	{
		Start("FightScene");
		Heath("EnemyBase").HitAmour(1000f);
		// Find giving null shows the base is removed from the scene, not just deactivated.
		Assert.Null(Find("EnemyBase"));
		Assert.True(Active("BaseBoom001"));
		Assert.Equal(20f, X("BaseBoom001"));
	}

	[Fact]
	public void Camera_FollowsTheDragWithinItsBoundsAndShakesBack()
	{
		Start("FightScene");
		Transform rig = Find("CameraControl").transform;
		Run("drag -200");
		// A drag of -200 puts the rig at about 6.67, checked to one decimal; a further -1000 would
		// overshoot, so x stops at its bound of 15.
		Assert.Equal(6.67f, rig.position.x, 1);
		Run("drag -1000");
		Assert.Equal(15f, rig.position.x);
		CameraControl.instance.CanMoveCamera = false;
		Run("drag 500");
		Assert.Equal(15f, rig.position.x);
		Transform cam = Find("Main Camera").transform;
		CameraShake.instance.SetShake(1f);
		// A 1 s shake moves the camera off its local origin midway and returns it to exactly zero
		// once it ends.
		Run("wait 0.5");
		Assert.NotEqual(Vector3.zero, cam.localPosition);
		Run("wait 0.6");
		Assert.Equal(Vector3.zero, cam.localPosition);
	}

	[Fact]
	public void Indicator_ShowsItsTypeAtASizeMovesAndHides()
	{
		Start("FightScene");
		IndicatorTool.instance.SetIndicatorType(IndicatorType.Click, 2f, 3f);
		Assert.True(Active("ClickIndicator"));
		Assert.False(Active("DragIndicator") || Active("NoIndicator"));
		// The two sizes become the x and y scale, and z stays 1.
		Assert.Equal(new Vector3(2f, 3f, 1f), Find("ClickIndicator").transform.localScale);
		IndicatorTool.instance.SetIndicatorType(IndicatorType.Drag, 4f, 1f);
		Assert.False(Active("ClickIndicator"));
		IndicatorTool.instance.SetPos(new Vector3(5f, 0f, 1f));
		Assert.Equal(new Vector3(5f, 0f, 1f), Find("DragIndicator").transform.position);
		Run("click IndicatorTool HiddenSelf");
		Assert.Equal(new Vector3(-100f, -100f, -100f), Find("IndicatorTool").transform.position);
	}

	[Fact]
	public void UnitButtonPress_ShortIsOnePurchaseLongRepeatsWhilePointsLast()
	{
		Start("FightScene");
		// A 0.3 s press buys one pair and no more.
		Run("click EnemyManager SetActive", "click H0001 OnPointerDown", "wait 0.3", "click H0001 OnPointerUp");
		Assert.True(Active("H0001002"));
		Assert.Null(Find("H0001003"));
		// Leaving the button before release cancels the press, so nothing is bought even with the
		// points regrown.
		Run("wait 16", "click H0001 OnPointerDown", "wait 0.3", "click H0001 OnPointerExit", "click H0001 OnPointerUp");
		Assert.Null(Find("H0001003"));
		// Held for 1.5 s, the press repeats: three more pairs, H0001003 to H0001008, at 3 points
		// each take the HUD from 10 to 1, too little for a fourth.
		Run("click H0001 OnPointerDown", "wait 1.5", "click H0001 OnPointerUp", "wait 0.1");
		Assert.True(Active("H0001008"));
		Assert.Null(Find("H0001009"));
		Assert.Equal(1, Find("HUDManager").GetComponent<HUDManager>().CurrentPoint);
	}

	[Fact]
	public void Props_SpinScaleAndSetTheDeathType()
	{
		Start("FightScene");
		Transform flag = Find("Flag").transform;
		Transform torch = Find("Torch").transform;
		Transform glow = Find("Glow").transform;
		float turn = flag.rotation.eulerAngles.y;
		Run("wait 1");
		Assert.Equal(turn + 90f, flag.rotation.eulerAngles.y, 1);
		Assert.NotEqual(torch.localScale.x, torch.localScale.y);
		Assert.InRange(torch.localScale.z, 0.8f, 1.2f);
		float grown = glow.localScale.x;
		Run("wait 1");
		Assert.True(glow.localScale.x > grown);
		Assert.Equal(glow.localScale.x, glow.localScale.y);
		Run("wait 1.5");
		Assert.True(glow.localScale.x < 1.09f);
		Animator anim = Spawn("E0001", 0f).GetComponent<Animator>();
		// DeathType is set out of range first, so the check shows that dying writes a fresh value
		// between 0 and 1.
		anim.SetFloat("DeathType", 5f);
		Run("wait 0.1");
		anim.GetComponent<Heath>().HitDirect(100f);
		Run("wait 0.1");
		Assert.InRange(anim.GetFloat("DeathType"), 0f, 1f);
	}

	[Fact]
	public void RewardVideoStart_ShowsItsVideoWhenTheFightBeginsAndClearsTheFlag()
	{
		Start("FightScene");
		ADManagerTool.InitAD();
		// The flag is raised before the load; the first fight start shows the video and clears the
		// flag, so the second load shows none.
		PlayerSaveManager.instance.IsNeedShowRewardVideo = true;
		Assert.Contains("Ad: rewarded video shown", Logged("load FightScene"));
		Assert.False(PlayerSaveManager.instance.IsNeedShowRewardVideo);
		Assert.DoesNotContain("Ad: rewarded video shown", Logged("load FightScene"));
	}

	[Fact]
	public void ArcherAndStunner_ShootArcedArrowsAndStunWithTheirHits()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		Spawn("E0002", 0f);
		Spawn("H0002", -9f);
		Spawn("H0003", -4f);
		Run("wait 0.4");
		// Above y = 2 in mid-flight, the arrow is on an arc.
		Assert.True(Find("Arrow001").transform.position.y > 2f);
		Run("wait 0.2");
		// The orc's 200 health falls by 10, then by 12 more within 0.2 s.
		Assert.Equal(190f, Heath("E0002001").health);
		Assert.True(Active("StunHit001"));
		Run("wait 0.2");
		Assert.False(Active("Arrow001"));
		Assert.Equal(178f, Heath("E0002001").health);
		// H0003 has 160 health, as the recovery test shows, so 140 means the orc has dealt 20 so
		// far.
		Run("wait 2.8");
		// the stunned Orc's third blow comes late
		Assert.Equal(140f, Heath("H0003001").health);
	}

	[Fact]
	public void BoomArrows_FlyStraightAndHitEveryEnemyAroundTheTarget()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		// With canMove off, both enemies stay put: the orc at x = 0 and the goblin 2 units behind
		// it.
		Spawn("E0002", 0f).GetComponent<UnitNavMeshMove>().canMove = false;
		Spawn("E0001", 2f).GetComponent<UnitNavMeshMove>().canMove = false;
		BulletAttack bow = Spawn("H0002", -7f).GetComponent<BulletAttack>();
		bow.boomBullet = true;
		bow.isLine = true;
		Run("wait 0.3");
		Assert.True(Active("Arrow001"));
		Assert.InRange(Find("Arrow001").transform.position.y, 0.1f, 1.4f);
		Run("wait 0.5");
		// Both lose 12, the orc going from 200 to 188 and the goblin from 60 to 48.
		Assert.Equal(new[] { 188f, 48f }, new[] { Heath("E0002001").health, Heath("E0001001").health });
	}

	[Fact]
	public void DeadUnits_ComeBackFromThePoolWithFullHealth()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive", "click H0001 InstanceObj", "wait 0.1");
		Heath("H0001001").HitDirect(500f);
		Heath("H0001002").HitDirect(500f);
		Run("wait 4.1");
		Assert.False(Active("H0001001"));
		Run("click H0001 InstanceObj", "wait 0.1");
		// A new purchase reuses the pooled pair: same names, tags reset from Death, full 120
		// health, and no H0001003.
		Assert.Equal(new[] { "Untagged", "Untagged" }, new[] { Find("H0001001").tag, Find("H0001002").tag });
		Assert.Equal(120f, Heath("H0001001").health);
		Assert.Null(Find("H0001003"));
		int bars = UnityEngine.Object.FindObjectsOfType<HealthBar>().Length;
		// Removing the bar and then respawning leaves the bar count unchanged, so a respawn
		// neither loses a bar nor adds one.
		Run("click H0001001 DestoryHpBar", "click H0001001 Respawn");
		Assert.Equal(bars, UnityEngine.Object.FindObjectsOfType<HealthBar>().Length);
	}

	[Fact]
	public void Orc_RaisesTheDeadAroundItOnItsSkillCycle()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		Spawn("E0002", 0f);
		Spawn("E0001", 6f);
		Run("wait 12");
		// The goblin is killed 12 s in. Within 3.2 s the orc has raised it with its tag reset and
		// its full 60 health, and it is still active 2 s later.
		Heath("E0001001").HitDirect(100f);
		Run("wait 3.2");
		Assert.Equal("Untagged", Find("E0001001").tag);
		Assert.Equal(60f, Heath("E0001001").health);
		Assert.True(Active("RasieDeadEffect001"));
		Run("wait 2");
		Assert.True(Active("E0001001"));
	}

	[Fact]
	public void LifeTimeSkills_FireWallBurnsEachCycleAndRecoveryHealsToTheMaxThenBothHide()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		Spawn("E0002", 0f);
		Spawn("E0001", 7f);
		Run("wait 0.1", "click S0002 Setup", "wait 5.2");
		// Over 5.2 s the fire wall takes the orc at x = 0 from 200 to 150 and leaves the goblin at
		// x = 7 untouched; then the wall is gone.
		Assert.Equal(new[] { 150f, 60f }, new[] { Heath("E0002001").health, Heath("E0001001").health });
		Assert.False(Active("S0002"));
		Heath("E0002001").HitDirect(500f);
		Heath("E0001001").HitDirect(500f);
		Spawn("H0001", 0f);
		Spawn("H0003", 3f);
		Run("wait 0.1");
		Heath("H0003001").HitDirect(50f);
		Run("click S0005 Setup");
		// H0003 drops to 110 and is healed to its 160 maximum; the full-health swordsman stays at
		// 120, and 1.1 s later H0003 has not gone past 160.
		Assert.Equal(new[] { 120f, 160f }, new[] { Heath("H0001001").health, Heath("H0003001").health });
		Assert.True(Active("Recovery002#1") && Active("Recovery002#2"));
		Run("wait 1.1");
		Assert.False(Active("S0005"));
		Assert.Equal(160f, Heath("H0003001").health);
	}

	[Fact]
	public void OnceSkills_ThunderStrikesAllAndStunsSingleThunderTheNearestLiving()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		UnitBase walker = Spawn("E0002", 2f);
		walker.defaultTarget = Find("PlayerBase");
		Spawn("E0002", 4f);
		Run("wait 0.1", "click S0003 Setup", "wait 0.3");
		float x = walker.transform.position.x;
		Run("wait 0.8");
		// Thunder hits both orcs once, taking each from 200 to 160.
		Assert.Equal(new[] { 160f, 160f }, new[] { Heath("E0002001").health, Heath("E0002002").health });
		Assert.False(Active("S0003"));
		Run("wait 1");
		// The walker's x, taken 0.3 s after the strike, is unchanged 1.8 s later while it is
		// stunned, and it moves toward lower x in the next 0.5 s.
		Assert.Equal(x, walker.transform.position.x);
		Run("wait 0.5");
		Assert.True(walker.transform.position.x < x);
		Heath("E0002001").HitDirect(500f);
		Run("click S0006 Setup", "wait 0.3");
		// With the first orc dead, the single thunder takes the living one from 160 to 100 and
		// strikes only once.
		Assert.Equal(100f, Heath("E0002002").health);
		Assert.True(Active("ThunderSingle001#1") && Active("ThunderSingle001#2"));
		Run("wait 0.8");
		Assert.False(Active("S0006"));
		Assert.Equal(100f, Heath("E0002002").health);
	}

	[Fact]
	public void Substitute_DrawsEnemiesTakesTheirHitsUnharmedAndEndsDead()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		UnitBase enemy = Spawn("E0001", 5f);
		Run("wait 0.1", "click S0004 Setup");
		Assert.Same(Find("S0004"), enemy.Target);
		Run("wait 1.3");
		Assert.True(Active("SubstituteHit001"));
		// The substitute has been hit yet keeps its 500 health; 8.8 s later it is tagged Death and
		// inactive, and the enemy then drops it as a target.
		Assert.Equal(500f, Heath("S0004").health);
		Run("wait 8.8");
		Assert.Equal("Death", Find("S0004").tag);
		Assert.False(Active("S0004"));
		Run("wait 0.1");
		Assert.Null(enemy.Target);
	}

	[Fact]
	public void Targeting_PrefersEnemyUnitsToANearerBuilding()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive");
		UnitBase swordsman = Spawn("H0001", 14f);
		Spawn("E0001", 1f);
		Run("wait 0.1");
		// The swordsman at x = 14 picks the goblin at x = 1 over the nearer building.
		Assert.Same(Find("E0001001"), swordsman.Target);
	}

	[Fact]
	public void WaitForActiveEnemies_ComeOnceOrJoinTheWavesAfterTheirTime()
	{
		Start("FightScene");
		StartLevel("Level2");
		Run("wait 29.8");
		Assert.Null(Find("E0003001"));
		Run("wait 0.4");
		// In Level2 the E0003 comes between 29.8 s and 30.2 s with 180 health, while Level2
		// goblins have 75; it comes only once.
		Assert.Equal(new[] { 180f, 75f }, new[] { Heath("E0003001").health, Heath("E0001001").health });
		Run("wait 1");
		Assert.Null(Find("E0003002"));
		Start("FightScene");
		StartLevel("Level3");
		Run("wait 20");
		Assert.Null(Find("E0003001"));
		Run("wait 16");
		// In Level3 it comes between 20 s and 36 s, with 215 health.
		Assert.Equal(215f, Heath("E0003001").health);
	}

	[Fact]
	public void GameOverStopsAndSetActivePausesTheWaves()
	{
		Start("FightScene");
		Run("click EnemyManager SetActive", "wait 5");
		Assert.Null(Find("E0001001"));
		Run("click EnemyManager SetActive", "wait 1.1");
		// With the waves off, nothing spawns in 5 s; switched on, the first goblin comes within
		// 1.1 s.
		Assert.True(Active("E0001001"));
		Heath("PlayerBase").HitDirect(1000f);
		Run("wait 10");
		// After the player base falls, no third goblin comes in 10 s.
		Assert.Null(Find("E0001003"));
	}
}
