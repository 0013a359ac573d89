using UnityEngine;
using UnityEngine.UI;

public class RewardUI : MonoBehaviour {

	public Image icon;
	public Text text;

	public void SetRewardId(string rewardId,int rewardNum){

		_reawrdId=rewardId;

		if (_reawrdId.Contains("H0")) {
			icon.sprite=TextureUISpriteTool.instance.GetHumanUnitIcon(_reawrdId);
		}else if(_reawrdId.Contains("S0")){
			icon.sprite=TextureUISpriteTool.instance.GetSupportSkillIcon(_reawrdId);
		}else{
			icon.sprite=TextureUISpriteTool.instance.GetCostResourcesSprite(_reawrdId);
		}

		text.text="x "+rewardNum;
		ShowSelf(true);
	}

	public void ShowRewardDetail(){
		if(_reawrdId.Contains("H0")||_reawrdId.Contains("S0")){
			MainMenuUI.instance.upgradeCardUI.SetupData(_reawrdId,icon.sprite);
		}
	}

	public void ShowSelf(bool isActive){
		this.gameObject.SetActive(isActive);
	}

	//record
	private string _reawrdId=string.Empty;
}
