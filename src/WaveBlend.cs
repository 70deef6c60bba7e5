using UnityEngine;

public class WaveBlend : StateMachineBehaviour {

	/// <summary>
	/// Set per state in the Animator. The enter hook does no work.
	/// </summary>
	public float upSpeed;
	public float leftSpeed;


	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	}
}
