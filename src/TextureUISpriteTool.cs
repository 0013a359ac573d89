/*
 * Finds UI sprites by name through the instance set in Awake. Each getter walks its array and
 * returns the first sprite whose name equals the string exactly, or null when none does.
 */
using UnityEngine;

public class TextureUISpriteTool : MonoBehaviour {

	public static TextureUISpriteTool instance;

	public Sprite[] humanUnitIcons;
	public Sprite[] supportSkillIcons;
	public Sprite[] costResourcesSprites;

	void Awake(){
		instance=this;
	}

	public Sprite GetHumanUnitIcon(string id){
		return GetSprite(humanUnitIcons,id);
	}

	public Sprite GetSupportSkillIcon(string id){
		return GetSprite(supportSkillIcons,id);
	}

	public Sprite GetCostResourcesSprite(string spriteName){
		return GetSprite(costResourcesSprites,spriteName);
	}

	private Sprite GetSprite(Sprite[] sprites,string spriteName){
		for(int i=0;i<sprites.Length;i++){
			if(sprites[i].name==spriteName){
				return sprites[i];
			}
		}
		return null;
	}
}
