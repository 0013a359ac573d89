/*
 * On each entry into the state, writes a random whole number from 0 to maxLength-1 into the
 * animator float named valueName.
 */
using UnityEngine;
///在进入状态的时候随机取值，只支持Float
public class RandomStateValueFloat : StateMachineBehaviour {
    public string valueName = string.Empty;
    public int maxLength = 1; //随机数长度
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat(valueName, Random.Range(0, maxLength));
    }
}
