using UnityEngine;

public class deactivateLens : MonoBehaviour
{
    public GameObject Lens;

    FPSPlayer m_player;

    // Use this for initialization
    void Start () {
        m_player = Locator.Get<FPSPlayer>();
    }
	
	// Update is called once per frame
	void Update () {

        // Runs every frame: the lens is hidden while zoomed and shown otherwise. m_player must
        // have been found in Start.
        if (m_player.zoomed)
        {
            Lens.SetActive(false);
        }
        else
        {
            Lens.SetActive(true);
        }
    }
}
