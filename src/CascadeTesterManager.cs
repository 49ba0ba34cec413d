/*
 * Drives an ad tester screen: PlayAd passes a placement name to AdCentral, and the left column
 * starts hidden. Every show or hide also re-anchors the debugging panel so it lies beside the
 * column.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CascadeTesterManager : MonoBehaviour
{

    [SerializeField]
    RectTransform debuggingRect;
    [SerializeField]
    RectTransform leftColumnRect;
    [SerializeField]
    GameObject leftColumn;

    void Start()
    {
        SetLeftColumnState(false);
    }

    public void PlayAd(string placement)
    {
        AdCentral.ShowAd(placement.ToString());
    }

    public void ToggleLeftColumn()
    {
        leftColumn.SetActive(!leftColumn.activeSelf);
        ChangeBackground();
    }

    void SetLeftColumnState(bool state)
    {
        leftColumn.SetActive(state);
        ChangeBackground();
    }

    void ChangeBackground()
    {
        //Sets whether the console shows behind the left column (when open) or the
        //whole screen (when closed).
        if (leftColumn.activeSelf)
        {
            // Only the left edge moves. The panel starts at the column's right anchor, the y
            // anchor and offset are kept, and a zero x offset puts the edge exactly on the anchor.
            debuggingRect.anchorMin = new Vector2(leftColumnRect.anchorMax.x, debuggingRect.anchorMin.y);
            debuggingRect.offsetMin = new Vector2(0, debuggingRect.offsetMin.y);
        }
        else
        {
            // With the column closed, an anchor of 0.1 leaves the leftmost tenth of the parent
            // outside the panel.
            debuggingRect.anchorMin = new Vector2(0.1f, debuggingRect.anchorMin.y);
            debuggingRect.offsetMin = new Vector2(0, debuggingRect.offsetMin.y);
        }
    }
}
