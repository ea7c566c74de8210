/*
 * On entering an animator state, plays the sound named str through the gameManage object with a
 * gl-percent chance; 100 always plays.
 */
using UnityEngine;

public class sound : StateMachineBehaviour
{
	public string str;
	public float gl = 100;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (gl > Random.Range (0, 100))
		{
			GameObject.FindGameObjectWithTag ("gameManage").GetComponent<soundResources> ().play (str);
		}
	}
}
