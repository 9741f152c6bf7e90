/*
 * Drives a combined skill and weapon menu. OpenMenu loads the weapon and skill configs once,
 * resets the panel and then shows either the skill side (index 0) or a weapon page, keeping the
 * page tab, scroll view and price text in step. ChangeMenu is the per-page handler. It plays
 * switch animations from oldPage, which it keeps as 0 for the skill side and 1 for any weapon
 * page. Spinning on page 0 and pressing the video button both start a rewarded ad. isSkillLottery
 * records which one was pressed, and OnRewardAdFinished reads it to grant either a skill lottery
 * or coins. Weapon pages spend coins directly instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISkillKnifePanelEvent : MonoBehaviour
{
    public RectTransform commonPanel; // 共用界面-抽取按钮的位置变化

    public RectTransform skillPanel; // 技能面板
    public RectTransform knifePanel; // 刀面板
    // common
    public GameObject spinBtn; // 抽取按钮
    public GameObject wuqi; // 武器文本
    public GameObject skill; // 技能文本
    public GameObject adsBtn; // 视频按钮
    public GameObject adsBtn_Grey; // 置灰的视频按钮
    public GameObject skillAdsBtn; // 技能视频按钮
    public GameObject skillAdsBtn_Grey; // 置灰的技能视频按钮
    public Text weaponType; // 武器类型
    public UISkill_Knife_PageTab uiPageTab;
    public UIScrollView uiScrollView;
    public UILottery uiLottery;

    /// <summary>
    /// Filled by LoadAll. GetWeaponTypeCount iterates it, so LoadAll must run before that call.
    /// </summary>
    private List<WeaponConfig> weaponList;
    public Dictionary<int, SkillConfig> skillList;
    /// <summary>
    /// Number of distinct weapon type values, as counted by GetWeaponTypeCount.
    /// </summary>
    private int knifeTypeCount;
    /// <summary>
    /// Holds -1 while closed. OpenMenu stores the raw index here, while ChangeMenu collapses it to
    /// 0 (skill) or 1 (any weapon page) after animating.
    /// </summary>
    private int oldPage = -1; // 切换前的page
    /// <summary>
    /// Set just before an ad is requested and read after the ad finishes, to choose between a skill
    /// lottery and a coin reward.
    /// </summary>
    public bool isSkillLottery;

    private UISkillKnifeSwitchAnimation switchAnimation;

    private void Awake()
    {
        switchAnimation = GetComponent<UISkillKnifeSwitchAnimation>();
    }

    private void OnEnable()
    {
        // Looks the canvas up by the name "MainCanvas", so such an object must exist. Its sorting
        // order is 1 while this menu is enabled and -1 after OnDisable.
        GameObject.Find("MainCanvas").GetComponent<Canvas>().sortingOrder = 1;
        // Paired with StopListening in OnDisable, so ad-finish events reach this menu only while
        // it is active.
        EventManager.StartListening(EVENT_TYPE.OnRewardAdFinish, OnRewardAdFinished);//监听广告播放完成
    }

    private void OnDisable()
    {
        GameObject.Find("MainCanvas").GetComponent<Canvas>().sortingOrder = -1;
        EventManager.StopListening(EVENT_TYPE.OnRewardAdFinish, OnRewardAdFinished);
    }

    private bool bInit = false;
    /// <summary>
    /// bInit makes plain calls load only once. force = true reloads the configs and refreshes the
    /// scroll view, but skips SetTypeCount, which would instantiate another set of tab dots.
    /// </summary>
    public void LoadAll(bool force = false)
    {
        if (!force && bInit)
            return;
        bInit = true;
        weaponList = TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs;
        skillList = TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs;

        knifeTypeCount = GetWeaponTypeCount();
        if (!force)
        {
            uiPageTab.SetTypeCount(knifeTypeCount);
        }
        uiScrollView.LoadAll(knifeTypeCount,force);
    }

    /// <summary>
    /// Counts distinct type values. For example, weapons with types 1, 1, 2, 3 give 3. A foreach
    /// over a weaponList that LoadAll has not filled throws NullReferenceException.
    /// </summary>
    public int GetWeaponTypeCount()
    {
        List<int> list = new List<int>();
        foreach (WeaponConfig item in this.weaponList)
        {
            if (!list.Contains(item.type))
            {
                list.Add(item.type);
            }
        }
        return list.Count;
    }

    public void ChangePage()
    {
        // The scroll page is used directly as the catalog index, so catalog entry 0 belongs to the
        // skill page. Pages past the catalog leave the text unchanged.
        if(this.uiScrollView.page < TSingleton<Global>.Singleton.m_ConfigManager.weaponCatalogConfigs.Count)
        {
            this.weaponType.text = TSingleton<Global>.Singleton.m_LangManager.GetTranslation(TSingleton<Global>.Singleton.m_ConfigManager.weaponCatalogConfigs[this.uiScrollView.page].desc);
            // The price goes on the spin button's child Text. The true argument also searches
            // inactive children.
            this.spinBtn.GetComponentInChildren<Text>(true).text = TSingleton<Global>.Singleton.m_ConfigManager.weaponCatalogConfigs[this.uiScrollView.page].price.ToString();
        }
    }

    public void OpenMenu(int index)
    {
        // LoadAll runs first so the tab and scroll view are built. CloseMenu then clears oldPage,
        // hides both panels and fires the close events even when the menu is only being reopened.
        LoadAll();
        CloseMenu();
        gameObject.SetActive(true);
        oldPage = index;
        if (index == 0)
        {
            ShowPageSkill();
            switchAnimation.OnOpenSkillPanel(); // 播放技能界面的进入动画
            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Button_Skill");
            EventManager.TriggerEvent(EVENT_TYPE.UPADETSKILLICON);

        }
        else
        {
            skillPanel.gameObject.SetActive(false);
            knifePanel.gameObject.SetActive(true);
            skill.gameObject.SetActive(false);
            // On a weapon page, the page index is passed as the weapon type to check.
            CheckBtnLotteryAvailable(index);
            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Button_Weapon");
            ShowPage1_2();
            switchAnimation.OnOpenWeaponPanel(); // 播放武器界面的进入动画
            EventManager.TriggerEvent(EVENT_TYPE.UPADETSKILLICON);
        }
        // ChangePage reads uiScrollView.page, so it has to run after SelectPage.
        uiPageTab.SelectType(index);
        uiScrollView.SelectPage(index);
        ChangePage();
    }

    public void CloseMenu()
    {
        oldPage = -1;
        gameObject.SetActive(false);
        knifePanel.gameObject.SetActive(false);
        skillPanel.gameObject.SetActive(false);
        EventManager.TriggerEvent(EVENT_TYPE.OnRefreshMainBtnNew);
        EventManager.TriggerEvent(EVENT_TYPE.OnCloseSkillAndKnifeMenu);



    }
    // 滚动工具会调用这个方法
    public void ChangeMenu(int index)
    {
        // The animation is given the previous oldPage, before it is overwritten below. Only a 0 to
        // 1 or a 1 to 0 change animates.
        switchAnimation.OnPageChange(oldPage, index); // 播放页面切换动画
        ChangePage();
        uiPageTab.SelectType(index);
        // Any positive index collapses to 1. For example, moving from page 3 to page 4 leaves
        // oldPage at 1, and no transition plays.
        if (oldPage != ((index <= 0) ? 
                0 : 1))
        {
            oldPage = ((index <= 0) ? 0 : 1);
        }
        if (index == 0)
        {
            ShowPageSkill();
            switchAnimation.weaponPanel.transform.Find("desc3").gameObject.SetActive(false);
            switchAnimation.weaponPanel.transform.Find("desc4").gameObject.SetActive(false);
        }
        else
        {
            skillPanel.gameObject.SetActive(false);
            knifePanel.gameObject.SetActive(true);
            skill.gameObject.SetActive(false);
            // Only pages 1 and 2 show the spin button and wuqi and check lottery availability.
            // Pages 3 and up hide both.
            if (index <= 2)
            {
                ShowPage1_2();
                CheckBtnLotteryAvailable(index);
            }
            else
            {
                ShowPageOther();
            }
            // desc3 shows only on page 3 and desc4 only on page 4.
            switchAnimation.weaponPanel.transform.Find("desc3").gameObject.SetActive(index == 3);
            switchAnimation.weaponPanel.transform.Find("desc4").gameObject.SetActive(index == 4);
        }
    }

    private void Update()
    {
        // Polls ad availability every frame and applies it to both ad buttons.
        adsBtn.GetComponent<Button>().interactable = TSingleton<Global>.Singleton.adManager.IsRewardAdAvailable();
        skillAdsBtn.GetComponent<Button>().interactable = TSingleton<Global>.Singleton.adManager.IsRewardAdAvailable();
        
    }

    private void ShowPageSkill()
    {
        skillPanel.gameObject.SetActive(true);
        knifePanel.gameObject.SetActive(false);
        skill.SetActive(true);
        wuqi.SetActive(false);
        spinBtn.SetActive(false);
    }

    private void ShowPage1_2()
    {
        spinBtn.SetActive(true);
        wuqi.SetActive(true);
        skill.SetActive(false);
    }

    private void ShowPageOther()
    {
        wuqi.SetActive(false);
        spinBtn.SetActive(false);
    }
    // 暗
    public void adsBtnGrey()
    {
        adsBtn.SetActive(false);
        adsBtn_Grey.SetActive(true);
        // Invoke looks the method up by its name string, so renaming adsBtnNormal silently stops
        // the button coming back after 15 seconds.
        Invoke("adsBtnNormal", 15f);
    }
    // 亮
    public void adsBtnNormal()
    {
        adsBtn.SetActive(true);
        adsBtn_Grey.SetActive(false);
    }
    // 暗
    public void skillAdsBtnGrey()
    {
        skillAdsBtn.SetActive(false);
        skillAdsBtn_Grey.SetActive(true);
        // Restored by name after 15 seconds, as in adsBtnGrey.
        Invoke("skillAdsBtnNormal", 15f);
    }
    // 亮
    public void skillAdsBtnNormal()
    {
        skillAdsBtn.SetActive(true);
        skillAdsBtn_Grey.SetActive(false);
    }

    public void OnClickSpin()
    {
        // Page 0 runs the skill lottery through an ad. The flag is set first so that
        // OnRewardAdFinished takes the skill path.
        if (this.uiScrollView.page == 0)
        {
            this.isSkillLottery = true;
            TSingleton<Global>.Singleton.adManager.ShowRewardAd();

            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Reward_skill");

            TSingleton<Global>.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
            // Only a successful video result whose code is not the VIP-skip code raises
            // OnRewardAdFinish. Every other outcome only logs.
            GMGSDK.GMGSDK.ShowAdAndVideo(-2, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime)
            {
                if (result)
                {
                    if (adType != PushType.Video)
                    {
                        Debug.LogError("");
                    }
                    else
                    {
                        if (code == AdPlayResultCode.VIP跳过)
                        {
                            Debug.LogError("当前是VIP用户，还需要播放广告");
                        }
                        else
                        {
                            Debug.LogError(adType + " 播放成功");
                            EventManager.TriggerEvent(EVENT_TYPE.OnRewardAdFinish);
                        }
                    }
                }
                else
                {
                    Debug.LogError(string.Concat(new object[]
                    {
                        adType,
                        " 播放失败 原因:",
                        code
                    }));
                }
            });
        }
        else
        {
            // The price comes from the catalog entry at this page. With too few coins, nothing
            // happens: no deduction, no lottery, no sound.
            int price = TSingleton<Global>.Singleton.m_ConfigManager.weaponCatalogConfigs[this.uiScrollView.page].price;
            if (TSingleton<Global>.Singleton.m_SaveManager.GetCoin() >= price)
            {
                // Coins are deducted before the lottery is shown. LoadAll(true) then refreshes the
                // configs and scroll view, and the availability check greys the spin button once
                // no unowned weapon of this type is left.
                TSingleton<Global>.Singleton.m_SaveManager.ChangeCoin(-price);
                uiLottery.ShowWeapon(uiScrollView.page);
                LoadAll(true);
                CheckBtnLotteryAvailable(uiScrollView.page);

                // Reports the page number as the lottery type.
                TSingleton<Global>.Singleton.m_SocialAndStats.OnFirstEvent("First_WeaponLottery", new Dictionary<string, object>() { { "type", this.uiScrollView.page } });
                if (this.uiScrollView.page == 1)
                {
                    TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Weapon_1");
                }
                if (this.uiScrollView.page == 2)
                {
                    TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Weapon_2");
                }

                // 播放开箱音效
                TSingleton<Global>.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.BOX);
            }
        }
    }

    public void OnClickVideo()
    {
        // Cleared so that the finished ad grants coins instead of a skill lottery. The ad callback
        // below follows the same success rules as in OnClickSpin.
        isSkillLottery = false;
        TSingleton<Global>.Singleton.adManager.ShowRewardAd();
        TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Weapon_Ad_Coin");
        GMGSDK.GMGSDK.ShowAdAndVideo(-2, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime)
        {
            if (result)
            {
                if (adType != PushType.Video)
                {
                    Debug.LogError("");
                }
                else
                {
                    if (code == AdPlayResultCode.VIP跳过)
                    {
                        Debug.LogError("当前是VIP用户，还需要播放广告");
                    }
                    else
                    {
                        Debug.LogError(adType + " 播放成功");
                        EventManager.TriggerEvent(EVENT_TYPE.OnRewardAdFinish);
                    }
                }
            }
            else
            {
                Debug.LogError(string.Concat(new object[]
                {
                    adType,
                    " 播放失败 原因:",
                    code
                }));
            }
        });
    }

    private void OnRewardAdFinished(object param)
    {
        // Runs 0.1 seconds after the event. The true argument makes the delay ignore
        // Time.timeScale.
        DOVirtual.DelayedCall(0.1f, delegate
        {
            if (this.isSkillLottery)
            {
                this.uiLottery.ShowSkill();
            }
            else
            {
                // 播放金币音效
                TSingleton<Global>.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.ADCOIN);
                // Adds gameConfig.video_coin. The fly animation then receives a float array of the
                // amount and the ad button's x and y world position, in that order.
                TSingleton<Global>.Singleton.m_SaveManager.ChangeCoin(TSingleton<Global>.Singleton.m_ConfigManager.gameConfig.video_coin.value);
                EventManager.TriggerEvent(EVENT_TYPE.OnCoinChangeFlyAnimation, new float[]
                {
                    TSingleton<Global>.Singleton.m_ConfigManager.gameConfig.video_coin.value,
                    this.adsBtn.transform.position.x,
                    this.adsBtn.transform.position.y
                });
            }
        }, true);
    }
    // 没有就置灰抽取按钮
    private void CheckBtnLotteryAvailable(int type)
    {
        // 查询该类型是否有武器能抽
        bool bFind = false;
        // Pairs each weaponConfigs index with knifeState at the same index, so knifeState must be
        // at least as long as the config list. The loop stops at the first unowned weapon of the
        // requested type. If every weapon of type 2 is owned, the spin button becomes
        // non-interactable.
        for (int index = 0; index < TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs.Count; index++)
        {
            if (TSingleton<Global>.Singleton.m_SaveManager.playerData.knifeState[index] == (int)STATE_TYPE.notown && TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[index].type == type)
            {
                bFind = true;
                break;
            }
        }
        spinBtn.GetComponent<Button>().interactable = bFind;
    }
    //装备技能有改变就刷新
    public void ReloadEquipedSKill()
    {
        // Forwards to the UISelectSkillButtonEvent on the skill panel.
        skillPanel.GetComponent<UISelectSkillButtonEvent>().ReloadSkill();
    }
}
