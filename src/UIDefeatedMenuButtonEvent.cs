/*
 * Drives the defeat panel, which saves a new high score on enable, shows current and best scores
 * and clears the score. It randomly offers a coin or a skill reward. It also times ads: an ad
 * callback starts a stay timer, Update shows another ad after a random 5–30 second delay, and each
 * callback restarts the timer. A finished reward ad grants coins or opens the lottery skill view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIDefeatedMenuButtonEvent : MonoBehaviour {
    public PieceManager pieceManager;
    [SerializeField]
    private UnityEngine.UI.Text curtText;
    [SerializeField]
    private UnityEngine.UI.Text highText;
    /// <summary>
    /// Seconds since the last ad callback; -1 stops the count until a callback sets it to 0.
    /// </summary>
    private float stayTime = 0f;
    private float adTime = 0f; 
    /// <summary>
    /// Chosen on each enable; true offers coins, false offers a skill draw.
    /// </summary>
    private bool isAdCoin = true;
    public GameObject btnAd;
    public Text btnAdText;
    public GameObject btnAdCoin;
    public GameObject btnAdSkill;
    public UILottery uiLottery;

    private void Awake() {
        // Set once in Awake, so the label keeps the coin value read at that time.
        btnAdText.text = "+" + Global.Singleton.m_ConfigManager.gameConfig.video_coin.value.ToString();
    }

    public void initAdTime() {
        // Random float from 5 to 30 seconds before the next timed ad.
        adTime = UnityEngine.Random.Range(5f, 30f);
    }

    private void OnEnable()
    {
        initAdTime();
        stayTime = -1;
        Score.LvScoreClear();
        var score = Score.GetScore();
        var high = Global.Singleton.m_SaveManager.playerData.highscore.GetValue();
        // Saves only when the score beats the stored best; score 120 over best 100 stores 120 and
        // saves.
        if (score > high)
        {
            Global.Singleton.m_SaveManager.playerData.highscore = new FakeInt(score);
            Global.Singleton.m_SaveManager.SaveData();
        }
        curtText.text = score.ToString();
        highText.text = Global.Singleton.m_LangManager.GetTranslation("result_1") + " " + Global.Singleton.m_SaveManager.playerData.highscore.GetString();
        // Cleared only after both labels are written, since they read the score first.
        Score.Clear();
        
        // A value of 0–49 from 0–99 picks coins, giving an even split.
        isAdCoin = Random.Range(0, 100) < 50;
        btnAdCoin.SetActive(isAdCoin);
        btnAdSkill.SetActive(!isAdCoin);
        btnAd.SetActive(Global.Singleton.adManager.IsRewardAdAvailable());
        EventManager.StartListening(EVENT_TYPE.OnRewardAdFinish, OnAdFinish);
        EventManager.StartListening(EVENT_TYPE.OnCloseSkillAndKnifeMenu, OnCloseSkillAndKnifeMenu);
        // Both the success and failure branches restart the stay timer with a fresh delay; the
        // early returns for non-video or VIP results leave it at -1, so no timed ad follows.
        GMGSDK.GMGSDK.ShowAdAndVideo(-2, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime) {
            if (result)
            {
                if (adType != PushType.Video)
                {
                    Debug.LogError("");
                    return;
                }
                if (code == AdPlayResultCode.VIP跳过)
                {
                    Debug.LogError("当前是VIP用户，不需要播放广告");
                    return;
                }
                Debug.LogError(adType + " 播放成功");
                initAdTime();
                stayTime = 0f;
            }
            else
            {
                Debug.LogError(adType + " 播放失败 原因:" + code);
                initAdTime();
                stayTime = 0f;
            }
        });
    }

    public void Update() {
        if (stayTime >= 0) {
            stayTime += Time.deltaTime;
        }
        
        // While stayTime is -1 this cannot pass, since adTime is at least 5; setting -1 before the
        // call stops repeats until the callback resets it.
        if (stayTime > adTime) {
            Debug.LogError("defeated 30s" + adTime);
            stayTime = -1;
            GMGSDK.GMGSDK.ShowAdAndVideo(2, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime) {
                if (result)
                {
                    if (adType != PushType.Video)
                    {
                        Debug.LogError("");
                        return;
                    }
                    if (code == AdPlayResultCode.VIP跳过)
                    {
                        Debug.LogError("当前是VIP用户，不需要播放广告");
                        return;
                    }
                    Debug.LogError(adType + " 播放成功");
                    initAdTime();
                    stayTime = 0f;
                }
                else
                {
                    Debug.LogError(adType + " 播放失败 原因:" + code);
                    initAdTime();
                    stayTime = 0f;
                }
            });
        }
    }

    private void OnDisable() {
        EventManager.StopListening(EVENT_TYPE.OnRewardAdFinish, OnAdFinish);
        EventManager.StopListening(EVENT_TYPE.OnCloseSkillAndKnifeMenu, OnCloseSkillAndKnifeMenu);
    }

    public void OnHomeBtn() {
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.MainMenuPanel, UIAnEnum.flick);
        Global.Singleton.adManager.ShowInterstitialAd();
    }

    public void OnRestart()
    {
        EventManager.TriggerEvent(EVENT_TYPE.OnGameStart);
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.GameMenuPanel, UIAnEnum.nll);
    }

    public void OnClickTestNextBtn() {
        // Test button that advances the schedule and saves, then sets the boom state before
        // restarting.
        Global.Singleton.m_SaveManager.playerData.schedule++;
        Global.Singleton.m_SaveManager.SaveData();

        Global.GameState = GAME_STATE.OnPieceBoomAnimation;
        OnRestart();
    }

    public void OnClickTestLastBtn() {
        Global.Singleton.m_SaveManager.playerData.schedule--;
        // Going below zero undoes the decrement and skips saving, so the schedule stays at 0 or
        // more.
        if (Global.Singleton.m_SaveManager.playerData.schedule < 0) {Global.Singleton.m_SaveManager.playerData.schedule++;}
        else Global.Singleton.m_SaveManager.SaveData();
        OnRestart();
    }
    

    public void OnClickAd() {
        Global.Singleton.adManager.ShowRewardAd(string.Empty);
        // The reward event fires only for a successful video result without the VIP code, which
        // OnAdFinish then handles.
        GMGSDK.GMGSDK.ShowAdAndVideo(-2, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime) {
            if (result)
            {
                if (adType != PushType.Video)
                {
                    Debug.LogError("");
                    return;
                }
                if (code == AdPlayResultCode.VIP跳过)
                {
                    Debug.LogError("当前是VIP用户，不需要播放广告");
                    return;
                }
                Debug.LogError(adType + " 播放成功");
                EventManager.TriggerEvent(EVENT_TYPE.OnRewardAdFinish);
            } else
            {
                Debug.LogError(adType + " 播放失败 原因:" + code);
            }
        });
    }

    private void OnAdFinish(object param) {
        DOVirtual.DelayedCall(0.1f, () => {
            // The coin path adds video_coin and sends the amount plus the ad button's x and y for
            // the fly animation; the skill path opens the lottery. The ad button then hides so the
            // reward is claimed once per showing.
            if (isAdCoin)
            {
                Global.Singleton.m_SaveManager.ChangeCoin(Global.Singleton.m_ConfigManager.gameConfig.video_coin.value);
                EventManager.TriggerEvent(EVENT_TYPE.OnCoinChangeFlyAnimation, new float[] { Global.Singleton.m_ConfigManager.gameConfig.video_coin.value, btnAd.transform.position.x, btnAd.transform.position.y });
            }
            else
            {
                uiLottery.gameObject.SetActive(true);
                uiLottery.ShowSkill();
            }
            btnAd.SetActive(false);
        });
    }

    /// <summary>
    /// Drops the reward listener; OnCloseSkillAndKnifeMenu adds it back, so finished reward ads are
    /// ignored in between.
    /// </summary>
    public void OnLeave() {
        EventManager.StopListening(EVENT_TYPE.OnRewardAdFinish, OnAdFinish);
    }

    private void OnCloseSkillAndKnifeMenu(object param) {
        EventManager.StartListening(EVENT_TYPE.OnRewardAdFinish, OnAdFinish);
    }
}
