using UnityEngine;

/// <summary>
/// The in-game remove-ads popup shown at death: watching the video continues the game with full
/// health.
/// </summary>
public class UIRemoveAdsGameplay : MonoBehaviour
{
    public void WatchVideo()
    {
        AdCentral.ShowAd("Ad5Death");
        Locator.Get<UIManager>().AdsCount++;

        FPSPlayer player = Locator.Get<FPSPlayer>();
        player.hitPoints = player.maximumHitPoints;
        gameObject.SetActive(false);
    }
}
