/*
 * Holds the inspector list of purchasable items and answers lookups by charge id and by store
 * name. Awake registers the component as Instance and fills a static chargeId-to-item map, so
 * GetPayItem returns null until an instance has woken. getAllCharges reads the list directly and
 * returns mi or gp names depending on isMIPay.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 可以添加到物体上
/// </summary>
public class U3DPayConfig : MonoBehaviour
{
    public static U3DPayConfig Instance;

    public List<PayItem> GPPayItems;
    public bool isMIPay = false;


    public static U3DPayConfig getInstance()
    {
        if (Instance != null)
            return Instance;

        // When Instance is unset, the scene is searched and the result cached; it stays null if no
        // such component exists.
        Instance = GameObject.FindObjectOfType<U3DPayConfig>();
        return Instance;
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // With an empty list the method returns before Clear, so the static map keeps whatever an
        // earlier instance put in it.
        if (GPPayItems == null
            || GPPayItems.Count == 0) return;

        payIndexMaps.Clear();

        for (int i = 0; i < GPPayItems.Count; i++)
        {
            PayItem item = GPPayItems[i];

            if (item == null)
                continue;

            // Items with neither a gp nor an ios name stay out of the map, and for duplicate
            // chargeIds the later entry wins.
            if (string.IsNullOrEmpty(item.gpName) && string.IsNullOrEmpty(item.iosName)) continue;

            payIndexMaps[item.chargeId] = item;

            Debug.Log("++" + item.chargeId + " , " + item.gpName + " , " + item.gpPrice);
        }
    }

    static Dictionary<int, PayItem> payIndexMaps = new Dictionary<int, PayItem>();
    internal static PayItem GetPayItem(int chargeId)
    {
        Debug.Log("GetPayItem:" + chargeId + " , " + payIndexMaps.ContainsKey(chargeId));
        if (payIndexMaps == null
            || payIndexMaps.Count == 0
            || !payIndexMaps.ContainsKey(chargeId)) return null;
        
        return payIndexMaps[chargeId];
    }

    internal static string [] getAllCharges( bool? isMonth)
    {
        List<string> list = new List<string>();

        U3DPayConfig config = Instance;
        if (config == null)
        {
            // The found component is used here but not stored in Instance.
            config = GameObject.FindObjectOfType<U3DPayConfig>();
        }

        for (int i = 0; i < config.GPPayItems.Count; i++)
        {
            PayItem item =config.GPPayItems[i];

            if (item == null) continue;

            // null keeps every item, true keeps only monthly items and false keeps only
            // non-monthly ones; with monthly A and plain B the results are [A], [B] and [A, B].
            if (isMonth.HasValue)
            {
                if ((isMonth.Value == true
                    && item.isMonthly == false)
                    || (isMonth.Value == false
                    && item.isMonthly == true))
                    continue;
            }

            // Unlike the map, this list does not skip items with empty names.
            if (config.isMIPay)
            {
                list.Add(item.miName);
            }
            else
            {
                list.Add(item.gpName);
            }
        }

        return list.ToArray();
    }


}


[System.Serializable]
public class PayItem
{
    //购买对应的ID
    public int chargeId;

    //是否是月卡
    public bool isMonthly=false;

    //GP 渠道的显示名称
    public string displayName;
    //对应 GP后台物品的名称
    public string gpName;
    //GP 后台物品的价格
    public float gpPrice;

    /// <summary>
    /// getAllCharges returns this name instead of gpName when isMIPay is set.
    /// </summary>
    public string miName;
    public float miPrice;

    /// <summary>
    /// An iosName alone is enough to put an item into the chargeId map.
    /// </summary>
    public string iosName;
    public float iosPrice;
}
