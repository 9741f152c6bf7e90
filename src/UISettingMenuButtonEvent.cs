/*
 * Settings menu: toggles sound mute and vibration in the audio manager and shows each state with
 * on/off sprites. It plays a click when opened and on each toggle, and returns to the main menu
 * with a flick transition.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UISettingMenuButtonEvent : MonoBehaviour {

    public Image image_sounds;
    public Image image_shake;

    Sprite sprite_on;
    Sprite sprite_off;

    /// <summary>
    /// Sprites load before the two refresh calls, which read them.
    /// </summary>
    void Awake () {
        sprite_on = Resources.Load<Sprite>("Art/btn_on");
        sprite_off = Resources.Load<Sprite>("Art/btn_off");
        SoundBtn();
        VibrationBtn();
    }

    public void ReturnButtonEvent()
    {
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.MainMenuPanel, UIAnEnum.flick);
    }

    public void SoundButtonEvent()
    {
        Global.Singleton.m_AudioManager.ToggleMute();
        SoundBtn();
        Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.CLICK, false);

    }

    /// <summary>
    /// Muted shows the off sprite, while vibration on shows the on sprite.
    /// </summary>
    private void SoundBtn()
    {
        image_sounds.sprite = Global.Singleton.m_AudioManager.IsMute() ? sprite_off : sprite_on;
    }

    public void VibrationButtonEvent()
    {
        Global.Singleton.m_AudioManager.ToggleVibrate();
        VibrationBtn();
        Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.CLICK, false);
    }
    private void VibrationBtn()
    {
        image_shake.sprite = Global.Singleton.m_AudioManager.IsVibrate() ? sprite_on : sprite_off;
    }

    void OnEnable()
    {
        Global.Singleton.m_AudioManager.PlaySFX(AUDIO_SFX.CLICK, false);
    }
}
