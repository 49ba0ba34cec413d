/*
 * Keeps a nine-entry table of difficulty multipliers in three bands of three: guinea pig at
 * indices 0–2, standard at 3–5 and hardcore at 6–8. It also tracks the band the player picked and
 * the active step inside each band. DifficultySelected picks the band and IncrementDifficulty
 * moves that band's step up. IncrementDeath counts deaths, moves the step down after enough of
 * them and then tells enemies to recalculate. Awake must build the table before any getter reads
 * it.
 */
using UnityEngine;

public class DynamicDifficultyManager : MonoBehaviour
{
    /// <summary>
    /// Used two ways: as the selected band in m_CurrentDifficultyHighlight, and as the step 0, 1 or
    /// 2 within a band in the other three fields.
    /// </summary>
    enum difficultyOptions
    {
        guineaPig,
        standard,
        hardcore
    }

    /// <summary>
    /// Gap between neighbouring table entries; it is read only once, in Awake, so changing it later
    /// does not rebuild the table.
    /// </summary>
    public float m_Increment;

    private difficultyOptions m_CurrentDifficultyHighlight;
    /// <summary>
    /// Each band keeps its own step, starting at standard (1) so that band begins at its middle
    /// entry. The step is added to the band offset 0, 3 or 6 to index m_Difficulties.
    /// </summary>
    private difficultyOptions m_CurrentDifficultyStandard;
    private difficultyOptions m_CurrentDifficultyHardcore;
    private difficultyOptions m_CurrentDifficultyGuineaPig;


    /// <summary>
    /// Deaths needed in one band before its step drops; with 3, every third death at a step above
    /// the bottom lowers it by one.
    /// </summary>
    public int m_TimesToDieToLower;

    /// <summary>
    /// One counter per band; each resets only when its band steps down, so at the bottom step it
    /// keeps counting.
    /// </summary>
    private int m_StandardDeathCount = 0;
    private int m_HardcoreDeathCount = 0;
    private int m_GuineaPigDeathCount = 0;

    private float[] m_Difficulties = new float [9];
    private int m_DifficultyRef = 0;
    /// <summary>
    /// Index as it was before the latest IncrementDeath; it stays 0 until the first death, so
    /// GetPreviousDifficulty returns the lowest entry until then.
    /// </summary>
    private int m_PreviousDifficultyRef = 0;

    private static DynamicDifficultyManager instance;
    public static DynamicDifficultyManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Only the first instance becomes the singleton and registers with Locator, but every
        // instance still builds its own table and selects the standard band.
        if (!instance)
        {
            instance = this;
            Locator.Add<DynamicDifficultyManager>(this, false);
        }
        InitializeDifficultiesForLevels();
        InitializeDifficultyArray();
        DifficultySelected(1);

    }

    void InitializeDifficultiesForLevels()
    {
        m_CurrentDifficultyStandard = difficultyOptions.standard;
        m_CurrentDifficultyHardcore = difficultyOptions.standard;
        m_CurrentDifficultyGuineaPig = difficultyOptions.standard;
    }

    /// <summary>
    /// Fills outward from 1.0 at index 4. With m_Increment 0.1 the table is 0.6, 0.7, 0.8, 0.9,
    /// 1.0, 1.1, 1.2, 1.3, 1.4, so the starting entries are 1.0 for standard, 1.3 for hardcore and
    /// 0.7 for guinea pig.
    /// </summary>
    void InitializeDifficultyArray()
    {
        m_Difficulties[4] = 1.0f;   //default/standard difficulty
        for(int i = 3; i > -1; i--)
        {
            m_Difficulties[i] = m_Difficulties[i + 1] - m_Increment;
        }
        for(int i = 5; i < 9; i++)
        {
            m_Difficulties[i] = m_Difficulties[i - 1] + m_Increment;
        }
    }

    public int GetDifficultyHighlight()
    {
        return (int)m_CurrentDifficultyHighlight;
    }

    public float GetPreviousDifficulty()
    {
        return m_Difficulties[m_PreviousDifficultyRef];
    }

    public float GetDifficulty()
    {
        return m_Difficulties[m_DifficultyRef];
    }

    /// <summary>
    /// Values other than 0, 1 or 2 match no case and leave both the index and the band unchanged.
    /// Each band's stored step is kept, so reselecting a band resumes at its last step.
    /// </summary>
    public void DifficultySelected(int Difficulty)
    {
        switch (Difficulty)
        {
            case 0:
                m_DifficultyRef = (int)m_CurrentDifficultyGuineaPig;
                m_CurrentDifficultyHighlight = difficultyOptions.guineaPig;
                break;
            case 1:
                m_DifficultyRef = 3 + (int)m_CurrentDifficultyStandard;
                m_CurrentDifficultyHighlight = difficultyOptions.standard;
                break;
            case 2:
                m_DifficultyRef = 6 + (int)m_CurrentDifficultyHardcore;
                m_CurrentDifficultyHighlight = difficultyOptions.hardcore;
                break;
        }
    }

    public void IncrementDifficulty()
    {
        // Raises the active band's step by one and stops at 2; only the index changes, and the
        // death counter is left as it is.
        switch (m_CurrentDifficultyHighlight)
        {
            case difficultyOptions.guineaPig:
                if((int)m_CurrentDifficultyGuineaPig == 0)
                {
                    m_CurrentDifficultyGuineaPig = difficultyOptions.standard;
                }
                else if(m_CurrentDifficultyGuineaPig == difficultyOptions.standard)
                {
                    m_CurrentDifficultyGuineaPig = difficultyOptions.hardcore;
                }
                m_DifficultyRef = (int)m_CurrentDifficultyGuineaPig;
                break;
            case difficultyOptions.standard:
                if ((int)m_CurrentDifficultyStandard == 0)
                {
                    m_CurrentDifficultyStandard = difficultyOptions.standard;
                }
                else if (m_CurrentDifficultyStandard == difficultyOptions.standard)
                {
                    m_CurrentDifficultyStandard = difficultyOptions.hardcore;
                }
                m_DifficultyRef = 3 + (int)m_CurrentDifficultyStandard;
                break;
            case difficultyOptions.hardcore:
                if ((int)m_CurrentDifficultyHardcore == 0)
                {
                    m_CurrentDifficultyHardcore = difficultyOptions.standard;
                }
                else if (m_CurrentDifficultyHardcore == difficultyOptions.standard)
                {
                    m_CurrentDifficultyHardcore = difficultyOptions.hardcore;
                }
                m_DifficultyRef = 6 + (int)m_CurrentDifficultyHardcore;
                break;
        }
    }

    public void IncrementDeath()
    {
        // Saved before any step change, so callers can compare the multiplier before and after
        // this death.
        m_PreviousDifficultyRef = m_DifficultyRef;
        switch (m_CurrentDifficultyHighlight)
        {
            case difficultyOptions.guineaPig:
                m_GuineaPigDeathCount++;
                if (m_GuineaPigDeathCount >= m_TimesToDieToLower && ((int)m_CurrentDifficultyGuineaPig != 0))
                {
                    m_GuineaPigDeathCount = 0;
                    if (m_CurrentDifficultyGuineaPig == difficultyOptions.hardcore)
                    {
                        m_CurrentDifficultyGuineaPig = difficultyOptions.standard;
                    }
                    else if (m_CurrentDifficultyGuineaPig == difficultyOptions.standard)
                    {
                        m_CurrentDifficultyGuineaPig = difficultyOptions.guineaPig;
                    }
                    m_DifficultyRef = (int)m_CurrentDifficultyGuineaPig;
                }
                break;

            case difficultyOptions.standard:
                m_StandardDeathCount++;
                if (m_StandardDeathCount >= m_TimesToDieToLower && ((int)m_CurrentDifficultyStandard != 0))
                {
                    m_StandardDeathCount = 0;
                    if (m_CurrentDifficultyStandard == difficultyOptions.hardcore)
                    {
                        m_CurrentDifficultyStandard = difficultyOptions.standard;
                    }
                    else if (m_CurrentDifficultyStandard == difficultyOptions.standard)
                    {
                        m_CurrentDifficultyStandard = difficultyOptions.guineaPig;
                    }
                    m_DifficultyRef = 3 + (int)m_CurrentDifficultyStandard;
                }
                break;

            case difficultyOptions.hardcore:
                m_HardcoreDeathCount++;
                if (m_HardcoreDeathCount >= m_TimesToDieToLower && ((int)m_CurrentDifficultyHardcore != 0))
                {
                    m_HardcoreDeathCount = 0;
                    if (m_CurrentDifficultyHardcore == difficultyOptions.hardcore)
                    {
                        m_CurrentDifficultyHardcore = difficultyOptions.standard;
                    }
                    else if (m_CurrentDifficultyHardcore == difficultyOptions.standard)
                    {
                        m_CurrentDifficultyHardcore = difficultyOptions.guineaPig;
                    }
                    m_DifficultyRef = 6 + (int)m_CurrentDifficultyHardcore;
                }
                break;
        }
        // Runs after every death, whether or not the step changed.
        RecalculateDifficultyOfEnemies();
    }

    /// <summary>
    /// Returns at once when Locator has no EnemyManager. Null or destroyed entries are skipped, and
    /// DontRequireReceiver lets enemies that lack RecalculateDifficulty ignore the message.
    /// </summary>
    void RecalculateDifficultyOfEnemies()
    {
        EnemyManager enemyManager = Locator.Get<EnemyManager>();
        if(!enemyManager)
        {
            return;
        }
        foreach(Enemy enemy in enemyManager.Enemies)
        {
            if(!enemy)
            {
                continue;
            }
            enemy.SendMessage("RecalculateDifficulty", SendMessageOptions.DontRequireReceiver);
        }
    }


}
