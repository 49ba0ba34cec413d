using UnityEngine;

/// <summary>
/// Stops game time while an ad is on screen and gives back the time scale it had.
/// </summary>
public static class GamePauseTool
{
    private static float timeScaleBeforePause = 1f;

    public static void PauseTheGame()
    {
        timeScaleBeforePause = Time.timeScale;
        Time.timeScale = 0f;
    }

    public static void ResumeTheGame()
    {
        Time.timeScale = timeScaleBeforePause;
    }
}
