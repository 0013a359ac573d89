using System;
using System.Collections.Generic;
using LitJson;
using SELSATIX.PocoFile;
/// <summary>
/// Load config tool.
/// </summary>
public class LoadConfigTool
{
	public static LoadConfigTool instance = new LoadConfigTool();
	public DataHolder dataHolder = new DataHolder();
	private LevelConfigData _currentSceneConfig = new LevelConfigData();

	/// <summary>
	/// Loads the level scene config.
	/// </summary>
	public void LoadSceneConfig (string sceneName){

		//One File to Read A Poco Type 
		string filename = sceneName + ".json";
		//save
		_currentSceneConfig = PocoFileHelper.LoadFile2Poco<LevelConfigData>(filename, "Config/Level/" + filename, false, true);
	}

	/// <summary>
	/// Gets the current scene config.
	/// </summary>
	public LevelConfigData CurrentSceneConfig{
		
		get{
			
			return _currentSceneConfig;		
		}
	}
		
	/// <summary>
	/// Gets the current scene enemy manager config.
	/// </summary>
	/// <returns>The current scene enemy manager config.</returns>
	public void GetCurrentSceneEnemyManagerConfig(out List<EnemyManager.BornObj> sceneEnemyList){
		
		sceneEnemyList = new List<EnemyManager.BornObj>();
		foreach(string name in _currentSceneConfig.unit.Keys){
			
			EnemyManager.BornObj newBornObj = new EnemyManager.BornObj();
			newBornObj.objName = name;
			newBornObj.objPoolName = "Unit";
			
			//target team num
			newBornObj.teamNum = dataHolder.enemyConfig.enemy[name].num;
			
			//target total num
			newBornObj.totalNum = _currentSceneConfig.unit[name].num;

			//need spawn point
			newBornObj.needPoint = dataHolder.enemyConfig.enemy[name].needPoint;
			
			//born speed
			newBornObj.isWaitForActiveLoop = _currentSceneConfig.unit[name].produce.isWaitForActiveLoop;
			newBornObj.isWaitForActiveOnce = _currentSceneConfig.unit[name].produce.isWaitForActiveOnce;
			newBornObj.timeForActive = _currentSceneConfig.unit[name].produce.timeForActive;
			
			sceneEnemyList.Add(newBornObj);
		}
	}

	/// <summary>
	/// Gets the current scene unit attribute.
	/// </summary>
	/// <param name="unitName">Unit name.</param>
	/// <param name="health">Health.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="attackRange">Attack range.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="attackSpeed">Attack speed.</param>
	public void GetCurrentSceneUnitAttribute(string unitName, out float health, out float damage, out float attackRange, out float speed, out float attackSpeed){
		
		health = 50;
		damage = 30;
		attackRange = 2f;
		speed = 2f;
		attackSpeed = 1f;

		attackRange = dataHolder.enemyConfig.enemy[unitName].attackRange;
		speed = dataHolder.enemyConfig.enemy[unitName].speed;
		attackSpeed = dataHolder.enemyConfig.enemy[unitName].attackSpeed;
		if(_currentSceneConfig.unit.ContainsKey(unitName)){
			
			health = dataHolder.enemyConfig.enemy[unitName].health[_currentSceneConfig.unit[unitName].level - 1];
			damage = dataHolder.enemyConfig.enemy[unitName].damage[_currentSceneConfig.unit[unitName].level - 1];
		}
		else{
			
			health = dataHolder.enemyConfig.enemy[unitName].health[0];
			damage = dataHolder.enemyConfig.enemy[unitName].damage[0];
		}
	}
}
