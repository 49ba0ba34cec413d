/*
 * Checks that a timed-deactivate component leaves its object active for 50 frames and has hidden
 * it by 15 frames later.
 */
using UnityEngine;
using Xunit;

public class TimedObjectsTests
{
    public TimedObjectsTests()
    {
        // xUnit builds a fresh instance for each test, so every test starts from a reset engine.
        Engine.Reset();
    }

    [Fact]
    public void TimedDeactivateHidesItsObjectAfterTheGivenSeconds()
    {
        var go = new GameObject("Popup");
        // Kept inactive so the time is set before the component wakes.
        go.SetActive(false);
        go.AddComponent<timedDeactivate>().time = 1;
        go.SetActive(true);

        Engine.Run(50);
        Assert.True(go.activeSelf);

        Engine.Run(15);
        Assert.False(go.activeSelf);
    }
}
