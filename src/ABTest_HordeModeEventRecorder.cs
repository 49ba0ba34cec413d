/*
 * Times how long the player has been in a Horde scene and records horde-mode events to DeltaDNA.
 * The first instance registers itself and survives scene loads, while duplicates destroy their
 * GameObject. Each scene load restarts the timer in any scene whose name contains "Horde" and
 * stops it elsewhere. Update adds frame time while the timer runs, and EnterWave sends the elapsed
 * seconds with the wave number.
 */
using UnityEngine;
using DeltaDNA;

public class ABTest_HordeModeEventRecorder : MonoBehaviour
{
    public static ABTest_HordeModeEventRecorder instance;
    private float timer;
    private bool timerRunning;

    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        timer = 0;
        timerRunning = true;
    }

    void OnLevelWasLoaded()
    {
        if(SceneManagement.Name.Contains("Horde"))
        {
            timer = 0;
            timerRunning = true;
        }
        else
        {
            timerRunning = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(timerRunning == true)
        {
            timer += Time.deltaTime;
        }
    }

    public void EnterHordeMode()
    {
        if (DDNA.Instance.HasStarted)
        {
            GameEvent _event = new GameEvent("gameplay_enterHordeMode");

            DDNA.Instance.RecordEvent(_event);
            Debug.Log("ENTERED HORDE MODE RECORDED");
        }
    }

    public void EnterWave(int waveNumber)
    {
        if (DDNA.Instance.HasStarted)
        {
            // The timer is not reset between waves. For example, waves reached 30 and 75 seconds
            // after the Horde scene loaded send "30" and "75" as strings, not the length of each
            // wave.
            GameEvent _event = new GameEvent("gameplay_hordeWave")
                .AddParam("gameplay_waveNumber", waveNumber)
                .AddParam("missions_levelFinishedTimestamp", timer.ToString());

            DDNA.Instance.RecordEvent(_event);
            Debug.Log("ENTERED NEW WAVE RECORDED");
        }
    }

    public void HordeModeFinished()
    {
        if (DDNA.Instance.HasStarted)
        {
            GameEvent _event = new GameEvent("gameplay_hordeModeFinished");

            DDNA.Instance.RecordEvent(_event);
            Debug.Log("HORDE MODE FINISHED RECORDED");
        }
    }
}
