/*
 * Runs an eight-segment prize wheel: it builds the segments from config, picks a prize by weighted
 * random, spins the wheel to that segment and then pays out coins or shows an unowned knife. A
 * spin on cooldown can be followed by one extra spin that a rewarded ad unlocks. The ad result
 * comes back through the OnRewardAdFinish event, which OnEnable subscribes to and OnDisable
 * unsubscribes from. The cooldown end time and the extra-spin count live in the saved player data,
 * which RefreshBtns and Update read to choose buttons and show the countdown. backLocked stops
 * Hide while the wheel is turning.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISpin : MonoBehaviour
{
    public GameObject circle;
    public GameObject item;
    public GameObject btnSpin;
    public GameObject btnBonus;
    public GameObject btnThanks;
    public UILottery uiLottery;
    public Text timer;
    
    /// <summary>
    /// Parallel lists indexed by segment: m_items[k], m_texts[k] and m_icons[k] all belong to
    /// segment k, and k is also the index into spinConfig arrays.
    /// </summary>
    private List<GameObject> m_items = new List<GameObject>();
    private List<Text> m_texts = new List<Text>();
    private List<Image> m_icons = new List<Image>();

    /// <summary>
    /// Full turns added to every spin before the final offset; with turnTime this sets the spin
    /// speed.
    /// </summary>
    private int turnNum = 10;
    private float turnTime = 4f;
    
    private Image m_knife;
    /// <summary>
    /// Knife shown in segment 1 and awarded when a type-2 prize is hit; chosen anew in GetKnife
    /// each time the panel is enabled.
    /// </summary>
    private FakeInt knifeId;
    /// <summary>
    /// True from the start of a spin until its delayed callback runs; Hide returns early while it
    /// is set.
    /// </summary>
    private bool backLocked = false;
    /// <summary>
    /// Remembers that Show removed the start-screen knife, so Hide can recreate it.
    /// </summary>
    private bool createStartKnife = false;
    /// <summary>
    /// Set by a free spin and cleared by an ad-unlocked spin or on enable; decides whether closing
    /// with Thanks shows an interstitial.
    /// </summary>
    private bool showAd;
    
    void Awake()
    {
        // Must run before anything indexes m_items, m_texts or m_icons.
        InitItems();
        knifeId = new FakeInt();
    }

    void InitItems()
    {
        m_items.Add(item);
        // Seven clones plus the original give eight segments at 45° steps: clone i is rotated by
        // -45*(i+1), so the last sits at -315°.
        for (int i = 0; i < 7; i++)
        {
            GameObject go = Instantiate(item);
            go.transform.SetParent(item.transform.parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.Rotate(new Vector3(0, 0, -45 * (i + 1)));
            m_items.Add(go);
        }

        for (int i = 0; i < m_items.Count; i++)
        {
            // Each segment needs children named "text", "icon" and "knife"; Find returns null
            // otherwise and GetComponent would throw.
            m_texts.Add(m_items[i].transform.Find("text").GetComponent<Text>());
            m_icons.Add(m_items[i].transform.Find("icon").GetComponent<Image>());
            // Segment 1 is the knife slot: it hides text and icon and keeps the knife image. Every
            // other segment hides its knife and shows its quantity.
            if (i == 1)
            {
                m_knife = m_items[i].transform.Find("knife").GetComponent<Image>();
                m_texts[i].gameObject.SetActive(false);
                m_icons[i].gameObject.SetActive(false);
            }
            else
            {
                m_items[i].transform.Find("knife").gameObject.SetActive(false);
                // Needs spinConfig.quantity to have at least eight entries.
                m_texts[i].text = TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.quantity[i].ToString();
            }
        }
    }

    void StartSpin(bool first = true)
    {
        int id = GetPrize(first);
        // Each segment is 45° wide. The ±20° jitter keeps the stop point inside the chosen
        // segment, since half a segment is 22.5°. For example, id 3 gives an offset of 115° to
        // 155°.
        float offset = id * 45 + Random.Range(-20f, 20f);
        // FastBeyond360 makes DOTween turn through the full -3600°, ten turns, instead of the
        // shortest path, then stop at the offset.
        circle.transform.DORotate(new Vector3(0, 0, -360 * turnNum + offset), turnTime, RotateMode.FastBeyond360)
            .SetEase(Ease.InOutQuad);
        
        // The closing true makes the delay ignore Time.timeScale. The delay equals the tween
        // duration, so the prize appears as the wheel stops.
        DOVirtual.DelayedCall(turnTime, () =>
        {
            // After the free spin, the extra-spin button is offered only if a rewarded ad can be
            // shown. After the ad spin, RefreshBtns switches to Thanks because spinCount is now
            // above zero.
            if (first)
            {
                btnBonus.SetActive(TSingleton<Global>.Singleton.adManager.IsRewardAdAvailable());
                btnBonus.GetComponent<Button>().interactable = true;
            }
            else
            {
                RefreshBtns();
            }
            
            ShowPrize(id);
            UnlockBack();
        }, true);
        
        // Runs right after the callback is scheduled, so Hide is blocked for the whole spin.
        LockBack();
    }

    void ShowPrize(int id)
    {
        // show money
        if (TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.type[id] == 1)
        {
            TSingleton<Global>.Singleton.m_SaveManager.ChangeCoin(
                TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.quantity[id]);

            // The listener gets a float array of the coin amount followed by the icon's world x
            // and y, so the coins can fly from the winning segment.
            EventManager.TriggerEvent(EVENT_TYPE.OnCoinChangeFlyAnimation,
                new float[]
                {
                    TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.quantity[id],
                    m_icons[id].transform.position.x,
                    m_icons[id].transform.position.y
                });
        }
        else if (TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.type[id] == 2) // show weapon
        {
            // Uses the knife chosen in GetKnife, the same one drawn in segment 1.
            uiLottery.ShowWeapon(0, knifeId.GetValue());
        }
    }

    void GetKnife()
    {
        int weaponId = 0;
        List<int> notOwnedKnifeIds = new List<int>();
        for (int i = 0; i < TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs.Count; i++)
        {
            WeaponConfig config = TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[i];
            // knifeState is indexed in step with weaponConfigs, so it needs at least as many
            // entries.
            if (config.type == 4 && TSingleton<Global>.Singleton.m_SaveManager.playerData.knifeState[i] == (int)STATE_TYPE.notown)
            {
                notOwnedKnifeIds.Add(i);
            }
        }

        // If no type-4 knife is unowned, weaponId stays 0 and the first config's knife is shown
        // and awarded.
        if (notOwnedKnifeIds.Count > 0)
        {
            weaponId = notOwnedKnifeIds[Random.Range(0, notOwnedKnifeIds.Count)];
        }

        knifeId.SetValue(weaponId);
        // The sprite path is built from the config's prefab name plus "_s_0" under
        // Resources/Knife/NotOwned.
        m_knife.sprite =
            Resources.Load<Sprite>("Knife/NotOwned/" +
                                   TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[weaponId].prefab + "_s_0");
    }

    /// <summary>
    /// Weighted pick over all spinConfig ids, using first_weight for the free spin and
    /// second_weight for the ad spin.
    /// </summary>
    int GetPrize(bool first)
    {
        int prize = 0;
        float allWeight = 0;
        
        for (int i = 0; i < TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.id.Length; i++)
        {
            allWeight += first ? TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.first_weight[i] :
                TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.second_weight[i];
        }
        
        // Random.Range with ints excludes the top, so random lies in 0..total-1. With weights
        // [10,30,60], random 25 passes 10, stops at the running total 40 and returns 1. If every
        // weight is 0, the range is 0..0, no running total exceeds it, and segment 0 is returned.
        int random = Random.Range(0, (int) allWeight);
        int cumulativeWeight = 0;
        for (int i = 0; i < TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.id.Length; i++)
        {
            cumulativeWeight += first ? TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.first_weight[i] :
                TSingleton<Global>.Singleton.m_ConfigManager.spinConfig.second_weight[i];
            if (random < cumulativeWeight)
            {
                prize = i;
                break;
            }
        }

        return prize;
    }

    void RefreshBtns()
    {
        // The cooldown is over once the stored end timestamp is not after now.
        bool canSpin = TSingleton<Global>.Singleton.m_SaveManager.playerData.nextSpinTime <= (int)TimeUtil.GetTimeStamp();
        bool canBonusSpin = TSingleton<Global>.Singleton.m_SaveManager.playerData.spinCount == 0;
        // With the cooldown over, only Spin shows. During the cooldown, Bonus shows if no extra
        // spin has been used yet; otherwise Thanks shows and Spin stays visible but disabled.
        btnSpin.SetActive(canSpin || !canBonusSpin);
        btnBonus.SetActive(!canSpin && canBonusSpin);
        btnThanks.SetActive(!canSpin && !canBonusSpin);

        if (canSpin)
        {
            // A finished cooldown resets the extra-spin count, so the next cooldown can offer
            // another ad spin.
            TSingleton<Global>.Singleton.m_SaveManager.playerData.spinCount = 0;
            btnSpin.GetComponent<Button>().interactable = true;
        }
        else if (TSingleton<Global>.Singleton.m_SaveManager.playerData.spinCount > 0)
        {
            btnSpin.GetComponent<Button>().interactable = false;
        }
    }
    
    void OnEnable()
    {
        RefreshBtns();
        GetKnife();
        showAd = false;
        // A duration of 0 snaps the wheel back to 45° at once, undoing the last spin's rotation.
        circle.transform.DORotate(new Vector3(0, 0, 45f), 0);
        // Paired with StopListening in OnDisable, so each enable adds exactly one handler.
        EventManager.StartListening(EVENT_TYPE.OnRewardAdFinish, OnAdFinish);
    }

    void OnDisable()
    {
        EventManager.StopListening(EVENT_TYPE.OnRewardAdFinish, OnAdFinish);
    }
    
    public void OnClickSpin()
    {
        // Disabled before spinning so a second click cannot start another spin.
        btnSpin.GetComponent<Button>().interactable = false;
        StartSpin();
        // spin_duration is multiplied by 60 to get seconds, matching the timestamp units that
        // Update formats as h:m:s.
        TSingleton<Global>.Singleton.m_SaveManager.playerData.nextSpinTime =
            TimeUtil.GetTimeStamp() + TSingleton<Global>.Singleton.m_ConfigManager.gameConfig.spin_duration.value * 60;
        
        showAd = true;
        TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Lottery_Free");
    }

    public void OnClickBonus()
    {
        // Disabled at once so the ad cannot be requested twice.
        btnBonus.GetComponent<Button>().interactable = false;
        TSingleton<Global>.Singleton.adManager.ShowRewardAd();
        TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Reward_Lottery");

        // Only a successful video result that is not a VIP skip raises OnRewardAdFinish, which
        // starts the extra spin in OnAdFinish. Every other result only logs, so the bonus button
        // stays disabled.
        GMGSDK.GMGSDK.ShowAdAndVideo(-2, (result, adType, code, cdTime) =>
        {
            if (result) //以下判断每种广告类型单独播放结果 
            {
                if (adType == PushType.Video) //奖励视频
                {
                    if (code == AdPlayResultCode.VIP跳过) //VIP 跳过
                    {
                        Debug.LogError("当前是VIP用户无需主要播放广告");
                    }
                    else
                    {
                        Debug.LogError(adType + " 播放成功");
                        EventManager.TriggerEvent(EVENT_TYPE.OnRewardAdFinish);
                    }
                }
                else
                {
                    Debug.LogError("");
                }
            }
            else
            {
                Debug.LogError(adType + " 播放失败 原因:" + code);
            }
        });
    }

    public void OnClickThanks()
    {
        Hide();
        if (showAd)
            TSingleton<Global>.Singleton.adManager.ShowInterstitialAd();
    }

    void OnAdFinish(object param)
    {
        // Hides both buttons so nothing can be pressed during the ad spin; RefreshBtns restores
        // them when the spin ends.
        btnSpin.SetActive(false);
        btnThanks.SetActive(false);
        StartSpin(false);
        // Incremented after the spin starts; it is read when the spin's delayed callback calls
        // RefreshBtns, which then shows Thanks.
        TSingleton<Global>.Singleton.m_SaveManager.playerData.spinCount++;
        showAd = false;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        createStartKnife = false;

        // The start-screen knife is removed while the panel is open and recreated by Hide.
        if (TSingleton<Global>.Singleton.m_GameManager.knifeManager.ExistScreenKnife())
        {
            TSingleton<Global>.Singleton.m_GameManager.knifeManager.ClearStartScreenKnife();
            createStartKnife = true;
        }

        TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Button_Lottery");
    }

    public void Hide()
    {
        // A close request during a spin is dropped, not queued; it must be repeated after the
        // wheel stops.
        if (backLocked)
            return;

        gameObject.SetActive(false);

        if (createStartKnife)
        {
            TSingleton<Global>.Singleton.m_GameManager.knifeManager.CreateStartScreenKnife();
        }
        
        EventManager.TriggerEvent(EVENT_TYPE.OnCloseSkillAndKnifeMenu);
        EventManager.TriggerEvent(EVENT_TYPE.OnRefreshMainBtnNew);
    }

    private void Update()
    {
        // Seconds left until the next free spin; zero or less clears the timer text.
        long time = TSingleton<Global>.Singleton.m_SaveManager.playerData.nextSpinTime - TimeUtil.GetTimeStamp();
        if (time > 0)
        {
            // Example: 3725 s gives h=1, m=2, s=5 and shows "1:02:05". Under an hour, 125 s shows
            // "02:05".
            int h = (int)time / 3600;
            int m = (int)time % 3600 / 60;
            int s = (int)time % 3600 % 60;
            if (time < 3600)
            {
                timer.text = m.ToString("D2") + ":" + s.ToString("D2");
            }
            else
            {
                timer.text = h + ":" + m.ToString("D2") + ":" + s.ToString("D2");
            }
        }
        else
        {
            timer.text = string.Empty;
        }
    }

    void LockBack()
    {
        backLocked = true;
    }

    void UnlockBack()
    {
        backLocked = false;
    }
}
/// <summary>
/// Panel name strings shared as constants; their values match their field names.
/// </summary>
public class UITool
{
    public static string MainMenuPanel = "MainMenuPanel";
    public static string SelectSkillPanel = "SelectSkillPanel";
    public static string WeaponLottery = "WeaponLottery";
    public static string ResurrectionPanel = "ResurrectionPanel";
    public static string DefeatedMenuPanel = "DefeatedMenuPanel";
    public static string GameMenuPanel = "GameMenuPanel";
    public static string SettingMenuPanel = "SettingMenuPanel";
    public static string SignInMenuPanel = "SignInMenuPanel";
}
