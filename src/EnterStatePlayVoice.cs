using UnityEngine;

/// <summary>
/// Enter state play voice.
/// 
/// </summary>
public class EnterStatePlayVoice : StateMachineBehaviour
{
	/// <summary>
	/// The name of the voice.
	/// </summary>
	public string voiceName = string.Empty;

	/// <summary>
	/// Ons the state enter.
	/// </summary>
	/// <param name="animator">Animator.</param>
	/// <param name="stateInfo">State info.</param>
	/// <param name="layerIndex">Layer index.</param>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		MusicPlayList.instance.PlayEffectVoice(voiceName, animator.transform.position);
	}
}
