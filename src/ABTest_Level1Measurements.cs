/*
 * Records level start, finish and ad-count events through the DeltaDNA SDK, each only once the SDK
 * has started. Start picks the level from the active scene name, sets a flag and records the
 * matching start event; the level-1 finish event checks that flag later, so it is dropped in any
 * other scene.
 */
using DeltaDNA;

using UnityEngine;

public class ABTest_Level1Measurements : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to run Start; later instances destroy their own game object.
    /// </summary>
    public static ABTest_Level1Measurements instance;

    private bool isLevel1;
    private bool isLevel2;

    // Use this for initialization
    void Start()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level2")
        {
            isLevel2 = true;
            Level2Started();
        } else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level1" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level1var1")
        {
            isLevel1 = true;
            Level1Started();
        }
    }

    public void Level1Started()
    {
        if (DDNA.Instance.HasStarted)
        {
            GameEvent gameEvent = new GameEvent("missions_level1Started");
            DDNA.Instance.RecordEvent(gameEvent);
            Debug.Log("LEVEL 1 STARTED RECORDED");
        }
    }

    public void Level1Finished()
    {
        if (DDNA.Instance.HasStarted && isLevel1)
        {
            GameEvent gameEvent = new GameEvent("missions_level1Finished");
            DDNA.Instance.RecordEvent(gameEvent);
            Debug.Log("LEVEL 1 FINISHED RECORDED");
        }
    }

    /// <summary>
    /// adSubSection is sent unchanged as the event's parameter, and no level flag is checked here.
    /// </summary>
    public void Level1AdsCount(string adSubSection)
    {
        if(DDNA.Instance.HasStarted)
        {
            GameEvent gameEvent = new GameEvent("ads_level1AdsCounter");
            gameEvent.AddParam("ads_adSubSection", adSubSection);
            DDNA.Instance.RecordEvent(gameEvent);
        }
    }

    public void Level2Started()
    {
        if (DDNA.Instance.HasStarted)
        {
            GameEvent gameEvent = new GameEvent("missions_level2Started");
            DDNA.Instance.RecordEvent(gameEvent);
            Debug.Log("LEVEL 2 STARTED RECORDED");
        }
    }
}
