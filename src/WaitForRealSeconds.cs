using UnityEngine;

/// <summary>
/// Waits the given seconds of unscaled time, so it ends even while Time.timeScale is 0.
/// </summary>
public class WaitForRealSeconds : CustomYieldInstruction
{
    private float endTime;

    public WaitForRealSeconds(float seconds)
    {
        endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < endTime; }
    }
}
