using UnityEngine;

/// <summary>
/// 主菜单 (MainMenuPanel): play, the skill and weapon menu, the wheel and settings. Each time it shows,
/// the equipped knife idles on the start screen; the first time in a run, the sign-in menu opens over it.
/// </summary>
public class UIMainMenuButtonEvent : MonoBehaviour
{
    public UISkillKnifePanelEvent skillKnifePanel;  // the UISkillKnifePanelEvent on SelectSkillPanel
    public UISpin uiSpin;                           // the UISpin on SpinPanel
    public GameObject skillNew;                     // "new" mark on SkillButton: a skill won and not yet clicked in the menu
    public GameObject weaponNew;                    // "new" mark on WeaponButton: the same for a knife

    private void OnEnable()
    {
        EventManager.StartListening(EVENT_TYPE.OnRefreshMainBtnNew, RefreshNew);
        RefreshNew(null);
        KnifeManager knifeManager = TSingleton<Global>.Singleton.m_GameManager.knifeManager;
        if (!knifeManager.ExistScreenKnife())
        {
            knifeManager.CreateStartScreenKnife();
        }

        if (UIPanelSwitch.instance.isFirstOpenSinginMenu)
        {
            UIPanelSwitch.instance.GetMenu(UITool.SignInMenuPanel).SetActive(true);
        }
    }

    private void OnDisable()
    {
        EventManager.StopListening(EVENT_TYPE.OnRefreshMainBtnNew, RefreshNew);
    }

    private void RefreshNew(object param)
    {
        PlayerData data = TSingleton<Global>.Singleton.m_SaveManager.playerData;
        skillNew.SetActive(data.skillState.ContainsValue((int)STATE_TYPE.newget));
        weaponNew.SetActive(data.knifeState.ContainsValue((int)STATE_TYPE.newget));
    }

    public void OnPlayButton()
    {
        KnifeManager knifeManager = TSingleton<Global>.Singleton.m_GameManager.knifeManager;
        if (knifeManager.ExistScreenKnife())
        {
            knifeManager.ClearStartScreenKnife();
        }
        EventManager.TriggerEvent(EVENT_TYPE.OnGameStart);
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.GameMenuPanel, UIAnEnum.nll);
    }

    public void OnSkillButton()
    {
        skillKnifePanel.OpenMenu(0);
    }

    public void OnWeaponButton()
    {
        skillKnifePanel.OpenMenu(1);
    }

    public void OnSpinButton()
    {
        uiSpin.Show();
    }

    public void OnSettingButton()
    {
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.SettingMenuPanel, UIAnEnum.flick);
    }
}
