/*
 * Holds prefab and parent references for support skill cards; it has no logic.
 */
using UnityEngine;

public class SelectSupportSkillManagerUI : MonoBehaviour {

	public GameObject skillCardUIPref;
	public GameObject allCardUIParent;
	public GameObject selectCardUIParent;
}
