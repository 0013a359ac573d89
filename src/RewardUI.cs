/*
 * Shows one reward as an icon plus an "x N" count and keeps the id so a tap can open the card
 * detail.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardUI : MonoBehaviour {

	public Image icon;
	public Text text;

	public void SetRewardId(string rewardId,int rewardNum){

		_rewardId=rewardId;

		// Ids containing H0 use unit icons, those containing S0 use support-skill icons, and any
		// other id uses a resource sprite.
		if (_rewardId.Contains("H0")) {
			icon.sprite=TextureUISpriteTool.instance.GetHumanUnitIcon(_rewardId);
		}else if(_rewardId.Contains("S0")){
			icon.sprite=TextureUISpriteTool.instance.GetSupportSkillIcon(_rewardId);
		}else{
			icon.sprite=TextureUISpriteTool.instance.GetCostResourcesSprite(_rewardId);
		}

		text.text="x "+rewardNum;
		ShowSelf(true);
	}

	/// <summary>
	/// Only unit and skill rewards open the upgrade card; resource rewards do nothing.
	/// </summary>
	public void ShowRewardDetail(){
		if(_rewardId.Contains("H0")||_rewardId.Contains("S0")){
			MainMenuUI.instance.upgradeCardUI.SetupData(_rewardId,icon.sprite);
		}
	}

	public void ShowSelf(bool isActive){
		this.gameObject.SetActive(isActive);
	}

	//record
	private string _rewardId=string.Empty;
}
