/*
 * Sign-in reward menu: either reward button hides both reward buttons and reveals OK, and OK
 * clears the panel switcher's first-open flag and switches from this panel to the main menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>签到菜单</summary>
public class UISIngInMenu : MonoBehaviour
{
    public GameObject tripleButton;
    public GameObject getButton;
    public GameObject okButton;

    public void OnTripleButton()
    {
        SignInEvent(3);
    }

    public void OnGetButton()
    {
        SignInEvent(1);
    }


    private void SignInEvent(int multiple)
    {
        tripleButton.gameObject.SetActive(false);
        getButton.gameObject.SetActive(false);
        // With both reward buttons hidden, OK is the only button left to press.
        okButton.gameObject.SetActive(true);
        
    }
    public void OnOKButton()
    {
        UIPanelSwitch.instance.isFirstOpenSinginMenu = false;
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.MainMenuPanel, UIAnEnum.nll);
    }
}
