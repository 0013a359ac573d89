/*
 * Groups the config tables. InitMainData replaces each one with data loaded from its JSON file,
 * and until that call every field holds a default-constructed, empty table.
 */
using SELSATIX.PocoFile;

public class DataHolder
{
	#region 基础表
	public UnitConfigDataHolder unitConfig = new UnitConfigDataHolder();
	public SupportSkillConfigDataHolder supportSkillData = new SupportSkillConfigDataHolder();
	public LevelUnlockConfigDataHolder levelUnlockData = new LevelUnlockConfigDataHolder();
	public EnemyConfigDataHolder enemyConfig = new EnemyConfigDataHolder();

	public GameConfigDataHolder gameConfig = new GameConfigDataHolder();
	#endregion

	/// <summary>
	/// Each load assigns a new object instead of filling the old one, so references taken before
	/// the call still point at the old tables. This also discards the skill weight cache, which
	/// lives inside the replaced SupportSkillConfigDataHolder. Each call passes a file name, a path
	/// under Config/ and the same two flags.
	/// </summary>
	public void InitMainData()
	{
		unitConfig = PocoFileHelper.LoadFile2Poco<UnitConfigDataHolder>("UnitConfig.json", "Config/UnitConfig.json", false, true);
		enemyConfig = PocoFileHelper.LoadFile2Poco<EnemyConfigDataHolder>("EnemyConfig.json", "Config/EnemyConfig.json", false, true);
		supportSkillData = PocoFileHelper.LoadFile2Poco<SupportSkillConfigDataHolder>("SupportSkillConfig.json", "Config/SupportSkillConfig.json", false, true);
		levelUnlockData = PocoFileHelper.LoadFile2Poco<LevelUnlockConfigDataHolder>("LevelUnlockConfig.json", "Config/LevelUnlockConfig.json", false, true);

		gameConfig = PocoFileHelper.LoadFile2Poco<GameConfigDataHolder>("GameConfig.json", "Config/GameConfig.json", false, true);
	}
}
