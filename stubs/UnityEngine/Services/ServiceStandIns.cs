// Stand-in bookkeeping for the service and SDK stand-ins (Social, Play Games, Analytics, the Java bridge, ads):
// Engine.Reset() calls ResetState() to clear what they keep between runs.
namespace UnityEngine
{
    internal static class ServiceStandIns
    {
        internal static void ResetState()
        {
            Social.ResetState();
            GooglePlayGames.PlayGamesPlatform.ResetState();
            Analytics.Analytics.ResetState();
            AndroidJavaObject.ResetState();
            AppLovin.ResetState();
            AdCentral.ResetState();
        }
    }
}
