using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button sound.
/// </summary>
public class ButtonSound : MonoBehaviour
{
	/// <summary>
	/// The name of the play clip.
	/// </summary>
	public string playClipName;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		if(GetComponent<Button>() != null){

			GetComponent<Button>().onClick.AddListener(PlayButtonSound);
		}
	}

	/// <summary>
	/// Plaies the button sound.
	/// </summary>
	public void PlayButtonSound(){
		
		MusicPlayList.instance.PlayVoiceByName(playClipName);	
	}


}
