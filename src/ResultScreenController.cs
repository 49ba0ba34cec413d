using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level result screen. Open shows its panel; the states of its animator then start the count
/// up of the time bonus, the difficulty bonus and the final score, read from
/// UIPoitSystemController.Scores.
/// </summary>
public class ResultScreenController : MonoBehaviour
{
    [SerializeField]
    private GameObject resultPanel;
    [SerializeField]
    private Text timeBonusText;
    [SerializeField]
    private Text difficultyBonusText;
    [SerializeField]
    private Text finalScoreText;
    [SerializeField]
    private float countDuration = 1f;

    void Awake()
    {
        Locator.Add(this, true);
    }

    public void Open()
    {
        resultPanel.SetActive(true);
    }

    /// <summary>
    /// Loads the scene saved as "NextLevel" when the level ended.
    /// </summary>
    public void NextLevel()
    {
        Time.timeScale = 1f;
        SceneManagement.Load(PlayerPrefs.GetInt("NextLevel"));
    }

    public void StartTimeCompletionBonusAnimation()
    {
        StartCoroutine(CountUp(timeBonusText, 1));
    }

    public void StartDifficultyBonusAnimation()
    {
        StartCoroutine(CountUp(difficultyBonusText, 2));
    }

    public void StartFinalScoreAnimation()
    {
        StartCoroutine(CountUp(finalScoreText, 4));
    }

    /// <summary>
    /// Counts the text up from 0 to the score over countDuration seconds of real time.
    /// </summary>
    IEnumerator CountUp(Text text, int scoreIndex)
    {
        int score = Locator.Get<UIPoitSystemController>().Scores[scoreIndex];
        float start = Time.realtimeSinceStartup;
        float done = 0f;
        while (done < 1f)
        {
            done = Mathf.Min((Time.realtimeSinceStartup - start) / countDuration, 1f);
            text.text = ((int)(score * done)).ToString();
            yield return null;
        }
    }
}
