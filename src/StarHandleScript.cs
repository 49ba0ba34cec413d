/*
 * Each time this star is enabled, it shows the gold sprite if the difficulty highlight reaches its
 * index, and the grey sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarHandleScript : MonoBehaviour
{
    public int m_StarIndex;
    public Sprite m_GreyStar;
    public Sprite m_GoldStar;

    private Image m_MyImage;

    private void Awake()
    {
        m_MyImage = GetComponent<Image>();
    }

    private void OnEnable()
    {
        // The check includes the index itself, so a highlight of 3 lights stars 0 through 3.
        if(DynamicDifficultyManager.Instance.GetDifficultyHighlight() >= m_StarIndex)
        {
            m_MyImage.sprite = m_GoldStar;
        }
        else
        {
            m_MyImage.sprite = m_GreyStar;
        }
    }
}
