using UnityEngine;

/// <summary>
/// 分数: the run's score and the score of the current stage (level).
/// </summary>
public static class Score
{
    private static int score;
    private static int lvScore;
    private static GameObject m_starPrefab;

    public static GameObject starPrefab
    {
        get
        {
            if (null == m_starPrefab)
            {
                m_starPrefab = Resources.Load<GameObject>("Item/Star");
            }
            return m_starPrefab;
        }
    }

    /// <summary>
    /// The new total goes to the HUD's ChangingNumber.
    /// </summary>
    public static void AddScore(int value)
    {
        score += value;
        EventManager.TriggerEvent(EVENT_TYPE.OnScoreChangeTo, score);
    }

    public static void LvScore(int value)
    {
        lvScore += value;
    }

    public static int GetScore()
    {
        return score;
    }

    public static int GetLvScore()
    {
        return lvScore;
    }

    public static void Clear()
    {
        score = 0;
        EventManager.TriggerEvent(EVENT_TYPE.OnScoreChangeTo, score);
    }

    public static void LvScoreClear()
    {
        lvScore = 0;
    }
}
