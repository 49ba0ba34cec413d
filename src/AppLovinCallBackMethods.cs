using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class AppLovinCallBackMethods : MonoBehaviour {
  
    public void onAppLovinEventReceived(string ev)
    {
        Debug.Log(ev);
        if (string.Equals(ev, "LOADEDINTER"))
        {
            Debug.LogFormat("--- AppLovin video interstitial Loaded ---");
        }
        if (string.Equals(ev, "DISPLAYEDINTER"))
        {
            Debug.LogFormat("--- AppLovin video interstitial started ---");
            GamePauseTool.PauseTheGame();
        }
        if (string.Equals(ev, "HIDDENINTER"))
        {
            Debug.LogFormat("--- AppLovin video interstitial closed ---");
            GamePauseTool.ResumeTheGame();
            AppLovin.PreloadInterstitial(); // try again
        }
        if (string.Equals(ev, "LOADEDREWARDED"))
        {
            Debug.LogFormat("--- AppLovin video rewarded Loaded ---");
        }
        if (string.Equals(ev, "DISPLAYEDREWARDED"))
        {
            Debug.LogFormat("--- AppLovin rewarded video started ---");
            GamePauseTool.PauseTheGame();
        }
        if (string.Equals(ev, "HIDDENREWARDED"))
        {
            Debug.LogFormat("--- AppLovin video rewarded closed ---");
            GamePauseTool.ResumeTheGame();
            AppLovin.LoadRewardedInterstitial();
                
        }
        if (string.Equals (ev, "LOADFAILED"))
        {
            Debug.LogFormat("--- AppLovin video failed ---");
        }
    }
}
