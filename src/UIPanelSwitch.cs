using UnityEngine;
using DG.Tweening;

/// <summary>
/// 界面切换: sits on MainCanvas; the panels are its descendants, named as in UITool.
/// </summary>
public class UIPanelSwitch : MonoBehaviour
{
    public static UIPanelSwitch instance;

    // Cleared by the sign-in menu's OK, so the main menu opens it only once per run.
    public bool isFirstOpenSinginMenu = true;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The descendant of that name, inactive ones included; null if there is none.
    /// </summary>
    public GameObject GetMenu(string name)
    {
        Transform menu = TransformHelper.FindChild(transform, name);
        return menu != null ? menu.gameObject : null;
    }

    public void PanelSwitch(string from, string to, UIAnEnum anim)
    {
        GetMenu(from).SetActive(false);
        GameObject menu = GetMenu(to);
        menu.SetActive(true);
        if (anim == UIAnEnum.flick)
        {
            menu.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            menu.transform.DOScale(1, 0.15f).SetEase(Ease.OutBack);
        }
    }
}
