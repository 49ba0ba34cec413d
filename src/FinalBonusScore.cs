/*
 * On leaving its animator state, starts the result screen's final score animation. It looks the
 * screen up in the scene on entry if none is assigned, and does nothing if none exists.
 */
using UnityEngine;

public class FinalBonusScore : StateMachineBehaviour
{
    [SerializeField]
    private ResultScreenController resultScreen;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(!resultScreen)
        {
            resultScreen = FindObjectOfType<ResultScreenController>();
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(!resultScreen)
        {
            return;
        }
        resultScreen.StartFinalScoreAnimation();
    }
}
