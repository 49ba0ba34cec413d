// Stand-in for UnityEngine.StateMachineBehaviour (engine animation): the callbacks of a script on an animator state.
namespace UnityEngine
{
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
