/*
 * Counts ads on this component and records an "ads_adShown" event to DeltaDNA with provider,
 * section and subsection. The first instance to start becomes the shared instance, and later ones
 * destroy their GameObject, although each still resets its own count.
 */
using UnityEngine;

using DeltaDNA;

public class ABTest_AdCounter : MonoBehaviour
{
    public static ABTest_AdCounter instance;
    private int adCounter;

    public int AdCount
    {
        get
        {
            return adCounter;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        adCounter = 0;
    }

    public void IncreaseAdCounter()
    {
        adCounter++;
    }

    public void AdShownEvent(string adProviderName, string adSection, string adSubSection)
    {
        // If the SDK has not started, the event is dropped rather than queued.
        if (DDNA.Instance.HasStarted)
        {
            GameEvent _event = new GameEvent("ads_adShown")
                .AddParam("ads_adProviderName", adProviderName)
                .AddParam("ads_adSection", adSection)
                .AddParam("ads_adSubSection", adSubSection);

            DDNA.Instance.RecordEvent(_event);
        }
    }
}
