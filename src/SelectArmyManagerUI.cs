/*
 * Keeps the player's chosen unit cards and skill cards on screen in step with the save and handles
 * adding a card to those picks. UpdateSelectArmyList runs on the save manager's updateUINodeInfo
 * event and after each change made here. It reuses ArmyUI items and creates new ones only when a
 * save list outgrows them. ShowReplace adds a card directly while there is room (five units, three
 * skills). When the picks are full, it shakes the current picks and opens the card panel, and the
 * next Replace call swaps a chosen slot for the remembered card.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectArmyManagerUI : MonoBehaviour {

	public GameObject allArmyObj;
	public GameObject armyUIPref;
	public GameObject allArmyUIParent;
	public GameObject selectArmyUIParnet;
	public GameObject selectSkillUIParnet;

	bool _isShow;

	private List<ArmyUI> _allArmyList = new List<ArmyUI>();
	private List<ArmyUI> _selectArmyList=new List<ArmyUI>();
	private List<ArmyUI> _allSkillList=new List<ArmyUI>();
	private List<ArmyUI> _selectSkillList=new List<ArmyUI>();

	/// <summary>
	/// Card waiting to be placed, set by ShowReplace and read by Replace; whether it contains H0
	/// decides which list Replace works on.
	/// </summary>
	private string _selectReplaceCardId=string.Empty;

	void Start () {
		PlayerSaveManager.instance.updateUINodeInfo+=UpdateSelectArmyList;
	}

	void UpdateSelectArmyList(){

		List<string> selectArmyList=PlayerSaveManager.instance.PlayerSave.selectArmyList;
		for (int i=0; i<selectArmyList.Count; i++) {
			// An item is created only when the index reaches the end of the list, so items are
			// made on demand and kept. If the save has 4 ids and the UI has 2 items, items 3 and 4
			// are created; if the save later drops to 3, the fourth item is hidden, not destroyed.
			if(_selectArmyList.Count==i){
				ArmyUI armyUI=AddArmyUI(selectArmyUIParnet);
				armyUI.SetupData(this,2);
				_selectArmyList.Add(armyUI);
			}
			_selectArmyList[i].SetId(selectArmyList[i]);
			_selectArmyList[i].ShowSelf(true);
		}
		for (int i=selectArmyList.Count; i<_selectArmyList.Count; i++) {
			_selectArmyList[i].ShowSelf(false);
		}

		// Reuses the same local for the skill list and runs the same grow-and-hide pass.
		selectArmyList=PlayerSaveManager.instance.PlayerSave.selectSkillList;
		for (int i=0; i<selectArmyList.Count; i++) {
			if(_selectSkillList.Count==i){
				ArmyUI skillUI=AddArmyUI(selectSkillUIParnet);
				skillUI.SetupData(this,2);
				_selectSkillList.Add(skillUI);
			}
			_selectSkillList[i].SetId(selectArmyList[i]);
			_selectSkillList[i].ShowSelf(true);
		}
		for (int i=selectArmyList.Count; i<_selectSkillList.Count; i++) {
			_selectSkillList[i].ShowSelf(false);
		}
	}

	public void ShowReplace(string cardId){
		_selectReplaceCardId=cardId;

		// An empty id clears the pending card and does nothing else.
		if(string.IsNullOrEmpty(_selectReplaceCardId)){
			return;
		}

		if (_selectReplaceCardId.Contains ("H0")) {
			if(PlayerSaveManager.instance.PlayerSave.selectArmyList.Count<5){
				PlayerSaveManager.instance.SelectArmy (_selectReplaceCardId);
				UpdateSelectArmyList();
			}else{
				for (int i=0; i<_selectArmyList.Count; i++) {
					_selectArmyList[i].ShowShake(true);
				}
				allArmyObj.SetActive(true);
			}
		} else {
			if(PlayerSaveManager.instance.PlayerSave.selectSkillList.Count<3){
				PlayerSaveManager.instance.SelectSkill (_selectReplaceCardId);
				UpdateSelectArmyList();
			}else{
				for (int i=0; i<_selectSkillList.Count; i++) {
					_selectSkillList[i].ShowShake(true);
				}
				allArmyObj.SetActive(true);
			}
		}
	}

	public void Replace(string cardId){
		if (_selectReplaceCardId.Contains ("H0")) {
			// An empty cardId leaves the save unchanged but still stops the shake and closes the
			// panel, so it acts as a cancel.
			if(!string.IsNullOrEmpty(cardId)){
				PlayerSaveManager.instance.ReplaceArmy (cardId,_selectReplaceCardId);
			}

			for (int i=0; i<_selectArmyList.Count; i++) {
				_selectArmyList[i].ShowShake(false);
			}
		} else {
			if(!string.IsNullOrEmpty(cardId)){
				PlayerSaveManager.instance.ReplaceSkill (cardId,_selectReplaceCardId);
			}
			for (int i=0; i<_selectSkillList.Count; i++) {
				_selectSkillList[i].ShowShake(false);
			}
		}
		allArmyObj.SetActive(false);
		UpdateSelectArmyList ();
	}

	public void ShowAllArmyObj(){
		// Flips its own flag; ShowReplace and Replace set the panel's state directly without
		// touching this flag.
		_isShow=!_isShow;
		allArmyObj.SetActive(_isShow);
	}

	private ArmyUI AddArmyUI(GameObject parent){

		GameObject obj = PlayerSaveManager.instance.AddChild (parent, armyUIPref);
		return obj.GetComponent<ArmyUI>();
	}

	/// <summary>
	/// Unsubscribes so the save manager's event stops calling into this destroyed component.
	/// </summary>
	public void OnDestroy(){
		PlayerSaveManager.instance.updateUINodeInfo-=UpdateSelectArmyList;
	}
}
