using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's level and enemy texts and the tutorial's skip button.
/// </summary>
public class UIInformationManager : MonoBehaviour
{
    public static UIInformationManager Instance;

    public Text m_LevelText;
    public Text m_EnemyText;
    public GameObject SkipTutorialButton;

    void Awake()
    {
        Instance = this;
    }
}
