/*
 * Shows short pop-up texts and a single confirm dialog. AddNoticeText reuses the first inactive
 * notice object, or spawns one from the prefab and keeps it, so notices are pooled.
 * AddActionNotice keeps only the latest callback, which Confirm runs after hiding the dialog.
 * ClearAll closes every notice and the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopNoticeUIManager : MonoBehaviour {

	public static PopNoticeUIManager instance;

	public GameObject noticeTextPref;

	//Action notice
	public GameObject actionNoticeObj;
	public Text actionNoticeText;

	private List<PopNoticeTextTool> _noticeList=new List<PopNoticeTextTool>();
	private System.Action _action;

	void Awake(){
		instance=this;
	}

	public void AddNoticeText(string text){
		PopNoticeTextTool notice=null;
		for(int i=0;i<_noticeList.Count;i++){
			if(!_noticeList[i].gameObject.activeSelf){
				notice=_noticeList[i];
				break;
			}
		}

		if(notice==null){
			notice=PlayerSaveManager.instance.AddChild(gameObject,noticeTextPref).GetComponent<PopNoticeTextTool>();
			_noticeList.Add(notice);
		}
		notice.SetDisplayData(text);
	}

	public void AddActionNotice(string text,System.Action action){
		_action=action;
		actionNoticeText.text=text;
		actionNoticeObj.SetActive(true);
	}

	public void Confirm(){
		actionNoticeObj.SetActive(false);
		_action();
	}

	public void ClearAll(){
		for(int i=0;i<_noticeList.Count;i++){
			_noticeList[i].CloseSelf();
		}
		actionNoticeObj.SetActive(false);
	}
}
