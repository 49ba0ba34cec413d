/*
 * Hooks an Animator state so that leaving it starts the result screen's time-completion bonus
 * animation. The screen is looked up on state entry if no reference is set yet, and exit does
 * nothing if none was found.
 */
using UnityEngine;

public class LevelFinishBonusScore : StateMachineBehaviour
{
  [SerializeField]
  private ResultScreenController resultScreen;

  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (this.resultScreen)
      return;
    this.resultScreen = Object.FindObjectOfType<ResultScreenController>();
  }

  public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (!this.resultScreen)
      return;
    this.resultScreen.StartTimeCompletionBonusAnimation();
  }
}
