/*
 * A clickable level entry. A click sends its serialized level number to NewLevelSelectManager
 * unless the power-up canvas is showing. It also keeps a lock flag that UnlockLevel clears and
 * GetState reports, where true means locked.
 */
using UnityEngine;

public class LevelSelected : MonoBehaviour
{
    UIManager uiManager;
    [SerializeField] private int level = 0;
    [SerializeField] private bool isLocked = true;
    void OnMouseDown()
    {
        // The UIManager is looked up on the first click, and again on each click while still
        // missing.
        if (!uiManager)
        {
            uiManager = Locator.Get<UIManager>();
        }
        if (uiManager && uiManager.m_PowerUpCanvas.activeSelf)
        {
            return;
        }
        SetLevel();
    }
    void SetLevel()
    {
        NewLevelSelectManager.instance.SetLevel(level);
    }
    public void SetLevelSelected(int levelToZoom)
    {
        NewLevelSelectManager.instance.SetLevel(levelToZoom);
    }
    public void UnlockLevel()
    {
        isLocked = false;
    }
    public bool GetState()
    {
        return isLocked;
    }
}
