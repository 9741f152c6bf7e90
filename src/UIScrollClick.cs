/*
 * Routes clicks in the weapon and skill lists by the clicked object's tag. Skill icons go to the
 * skill panel by name. Weapon icons move the selection frame and either equip an owned weapon or
 * show a locked preview. lastWeapon remembers the framed weapon so the next click, or disabling,
 * can clear its frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UIScrollClick : MonoBehaviour,  IPointerClickHandler
{
    public UISelectWeaponButtonEvent uiSelectWeaponButtonEvent;
    public UISelectSkillButtonEvent uiSelectSkillButtonEvent;
    public UIScrollView uiScrollView;

    private int lastWeapon = -1;

    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.pointerEnter.CompareTag("WeaponIcon"))
        {
            GameObject go = eventData.pointerEnter.gameObject;
            ClickWeapon(go);
        }
        else if(eventData.pointerEnter.CompareTag("SkillIcon"))
        {
            GameObject go = eventData.pointerEnter.gameObject;
            ClickSkill(go); 
        }
    }

    /// <param name="pointerEnter">点击的对象</param>
    public void ClickWeapon(GameObject pointerEnter)
    {
        // Icon names are one-based weapon ids, so an icon named "3" gives list index 2.
        int id = int.Parse(pointerEnter.name) - 1;
        
        // -1 means nothing has been clicked yet, so the frame to clear starts at the equipped
        // weapon.
        if (lastWeapon == -1)
        {
            lastWeapon = Global.Singleton.m_SaveManager.GetWeaponEquiped();
        }

        uiScrollView.SelectWeaponFrame(lastWeapon, id);
        lastWeapon = id;

        // A weapon not owned is only previewed: the frame has already moved to it, but nothing is
        // equipped.
        if (Global.Singleton.m_SaveManager.playerData.knifeState[id]==(int)STATE_TYPE.notown)
        {
            uiSelectWeaponButtonEvent.ChangeWeaponLocked(id);
            return;
        }
        // Setting own also clears a newget state once the weapon is picked.
        Global.Singleton.m_SaveManager.playerData.knifeState[id] = (int)STATE_TYPE.own;
        Global.Singleton.m_SaveManager.SetWeaponEquiped(int.Parse(pointerEnter.name) - 1);

        uiSelectWeaponButtonEvent.ChangeWeapon();

    }

         /// <param name="pointerEnter">点击的对象</param>
    public void ClickSkill(GameObject pointerEnter)
    {
        uiSelectSkillButtonEvent.OnSkillFrameClick(pointerEnter.name);
    }


    /// <summary>
    /// Puts the frame back on the equipped weapon, dropping any locked preview.
    /// </summary>
    private void OnDisable()
    {
        uiScrollView.SelectWeaponFrame(lastWeapon, Global.Singleton.m_SaveManager.GetWeaponEquiped());
    }
}
