// Stand-in for UnityEngine.AnimatorStateInfo (engine animation): names the state an Animator is in; the default value is no state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        string shortName;
        string fullPath;

        // A name given without a layer belongs to the base layer.
        internal AnimatorStateInfo(string stateName)
        {
            fullPath = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
            shortName = fullPath.Substring(fullPath.LastIndexOf('.') + 1);
        }

        public bool IsName(string name)
        {
            return shortName != null && (name == shortName || name == fullPath);
        }
    }
}
