using UnityEngine;

/// <summary>
/// Damage power-up levels (each bullet adds 25% and each bulletRIP 50% to a hit) and the start
/// offer: the UIManager's power-up canvas is shown once, and the offer is done when it is closed.
/// </summary>
public static class PowerUp
{
    public static int bullet;
    public static int bulletRIP;

    private static GameObject offeredCanvas;

    /// <summary>
    /// Polled until it returns true. Without a power-up canvas there is nothing to offer.
    /// </summary>
    public static bool OfferStartPowerUp()
    {
        UIManager uiManager = Locator.Get<UIManager>();
        if (!uiManager || !uiManager.m_PowerUpCanvas)
        {
            return true;
        }
        GameObject canvas = uiManager.m_PowerUpCanvas;
        if (offeredCanvas != canvas)
        {
            offeredCanvas = canvas;
            canvas.SetActive(true);
            return false;
        }
        return !canvas.activeSelf;
    }
}
