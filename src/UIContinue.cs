/*
 * Runs a continue countdown panel that resets a slider to eight seconds on enable, pops in an
 * animation, starts a looping timer sound and listens for reward-ad completion. Update drains the
 * slider until zero ends the game, while a completed reward ad resumes play instead. Both paths go
 * through Hide, which destroys the timer sound's object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UIContinue : MonoBehaviour {
    public Slider slider;
    public SkeletonGraphic continueAnimation;

    /// <summary>
    /// Countdown length in seconds; the slider clamps its value, so its max must be at least this.
    /// </summary>
    private float totalTime = 8f;
    private AudioSource continueAudio;
    
    private void OnEnable() {
        slider.value = totalTime;
        continueAnimation.transform.localScale = Vector3.zero;
        // A zero-length tween after a 0.12 s delay snaps the scale to 1 just after the 0.1 s call
        // restarts the animation.
        continueAnimation.transform.DOScale(1, 0).SetDelay(0.12f);
        DOVirtual.DelayedCall(0.1f, () => {
            continueAnimation.AnimationState.ClearTracks();//清除
            continueAnimation.AnimationState.SetAnimation(0, "animation", false);
        });
        
        //感谢广告 弹出
        ThanksAnimation();
        
        // The returned source is kept so Hide can destroy its object.
        continueAudio = Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.CONTINUE_TIMER, true);
        EventManager.StartListening(EVENT_TYPE.OnRewardAdFinish, OnRewardAdFinished);
    }

    private void ThanksAnimation() {
        var thanksBtn = transform.Find("ThanksBtn");
        var text = thanksBtn.Find("Text").GetComponent<Text>();
        var btn_thanks = thanksBtn.GetComponent<Button>();
        btn_thanks.interactable = false;
        text.enabled = false;
        text.DOFade(0, 0);
        text.enabled = true;
        text.DOFade(1, 2f).SetDelay(1f);
        DOVirtual.DelayedCall(2, () => {
            btn_thanks.interactable = true;
        });
    }
    
    private void OnDisable() {
        Global.Singleton.m_AudioManager.PauseLoopAudio(AUDIO_SFX.CONTINUE_TIMER);
        EventManager.StopListening(EVENT_TYPE.OnRewardAdFinish, OnRewardAdFinished);
    }

    private void Update() {
        // Counts down by frame time; at zero OnOver runs, and Hide deactivates the object so
        // Update stops calling it.
        slider.value -= Time.deltaTime;
        if (slider.value <= 0) OnOver();
    }

    public void OnContinue() {
	    Debug.Log("Game Continue");
	    Global.Singleton.adManager.ShowRewardAd(string.Empty);
	    Global.Singleton.m_SocialAndStats.OnCustomEvent("Reward_Continue");
	    // The reward event fires only for a successful video result without the VIP code; the
	    // listener added in OnEnable then resumes play.
	    GMGSDK.GMGSDK.ShowAdAndVideo(-2, delegate (bool result, PushType adType, AdPlayResultCode code, int cdTime) {
            if (result) {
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

    private void OnRewardAdFinished(object param) {
        // After 0.1 s the current piece is tinted white and unpaused, the state moves to piece
        // appearance, the panel hides and the knife is pushed again.
        DOVirtual.DelayedCall(0.1f, () => {
            Global.Singleton.m_GameManager.pieceManager.GetCurrentPiece().ChangeColor(new Color(1,1,1,1));
            Global.Singleton.m_GameManager.pieceManager.GetCurrentPiece().pause = false;
            Global.GameState = GAME_STATE.OnPieceAppearAnimation;
            Hide();
            Global.Singleton.m_GameManager.knifeManager.RePushKnife();
        });
    }

    public void OnOver() {
        Global.GameState = GAME_STATE.OnOver;
        Hide();
    }

    private void Hide() {
        Destroy(continueAudio.gameObject);
        gameObject.SetActive(false);
    }
}
