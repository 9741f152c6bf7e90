/*
 * Loads the coin prefab from Resources the first time it is used and reuses it afterward.
 */
using UnityEngine;

public static class Gold
{
    static GameObject m_coinPrefab;
    public static GameObject coinPrefab
    {
        get
        {
            if (null == m_coinPrefab)
            {
                m_coinPrefab = Resources.Load<GameObject>("Item/Coin");
            }
            return m_coinPrefab;
        }
    }
}
