using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's score: block points, time bonus, difficulty bonus, kill points and their total, in
/// that order. PointSystemManager writes them and the texts show them.
/// </summary>
public class UIPoitSystemController : MonoBehaviour
{
    public int[] Scores = new int[5];

    [SerializeField]
    private Text[] scoreTexts = new Text[0];

    void Awake()
    {
        Locator.Add(this, true);
    }

    void Update()
    {
        for (int i = 0; i < scoreTexts.Length; i++)
        {
            scoreTexts[i].text = Scores[i].ToString();
        }
    }
}
