using UnityEngine;

/// <summary>
/// Waits the given seconds of unscaled time, so it ends even while Time.timeScale is 0.
/// </summary>
public class WaitForRealSeconds : WaitForSecondsRealtime
{
    public WaitForRealSeconds(float seconds) : base(seconds)
    {
    }
}
