using UnityEngine;

/// <summary>
/// Time completion bonus score.
/// Adds the time score to the result screen using the result screen
/// animation as the timer.
/// </summary>
public class TimeCompletionBonusScore : StateMachineBehaviour
{
    [SerializeField]
    private ResultScreenController resultScreen = null;
    
    /// <summary>
    /// Looks up the controller on entry only when none was assigned in the inspector.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(!resultScreen)
        {
            resultScreen = FindObjectOfType<ResultScreenController>();
        }
    }

    /// <summary>
    /// Leaving this state ends the time bonus, so the difficulty bonus starts here; it is skipped
    /// if no controller was found.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)  
    {
        if(!resultScreen)
        {
            return;
        }
        resultScreen.StartDifficultyBonusAnimation();
    }
}
