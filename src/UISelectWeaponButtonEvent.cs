/*
 * Shows the equipped weapon's large image and the two equipped skill icons, fading the panel's
 * images in each time it is enabled. ChangeWeapon shows the equipped weapon. ChangeWeaponLocked
 * previews a weapon not owned, with its unlock stage. ChangeSkill takes equipped ids from the
 * skill panel, or from saved skill states when both slots are empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISelectWeaponButtonEvent : MonoBehaviour
{
    public Transform contentPanel;
    public Text weaponType;
    public Image bigImage;
    public Image bigImage2;
    public Transform pageTab;
    public Image icon1;
    public Image icon2;

    private List<WeaponConfig> weaponList;
    private int[] knifeTypeCount = new int[6];

    [SerializeField]
    private List<Image> AllImages;

    public UISelectSkillButtonEvent skillPanel;

    public GameObject lockTip;
    public Text lockTipText;

    /// <summary>
    /// Awake runs before the first OnEnable, so weaponList is set before ChangeWeapon reads it.
    /// </summary>
    public void Awake()
    {
        weaponList = Global.Singleton.m_ConfigManager.weaponConfigs;
    }

  
    void OnEnable()
    {
        ChangeWeapon();
        ChangeSkill();
        StartCoroutine(gradual(true));
    }

    /// <summary>
    /// Leaves images transparent, so they stay hidden until the next enable fades them in.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < AllImages.Count; i++)
        {
            Color color = AllImages[i].color;
            color.a = 0;
            AllImages[i].color = color;
        }
    }

    public void ChangeWeapon()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        int id = Global.Singleton.m_SaveManager.GetWeaponEquiped();

        bigImage.sprite = Resources.Load<Sprite>("Knife/big/" + weaponList[id].prefab + "_l");
        bigImage.color = Color.white;
        bigImage.SetNativeSize();

        bigImage2.sprite = bigImage.sprite;
        bigImage2.SetNativeSize();

        // The start-screen knife is rebuilt only if one exists, so it follows the newly equipped
        // weapon.
        if (Global.Singleton.m_GameManager.knifeManager.ExistScreenKnife())
        {
            Global.Singleton.m_GameManager.knifeManager.ClearStartScreenKnife();
            Global.Singleton.m_GameManager.knifeManager.CreateStartScreenKnife();
        }
        
        lockTip.SetActive(false);
    }

    public void ChangeWeaponLocked(int id)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        bigImage.sprite = Resources.Load<Sprite>("Knife/notown_big/" + weaponList[id].prefab + "_l_0");
        bigImage.color = new Color(159f / 255f, 104f / 255f, 85f / 255f);
        bigImage.SetNativeSize();

        bigImage2.sprite = bigImage.sprite;
        bigImage2.SetNativeSize();

        // The tip shows only for a positive unlock stage, but the text is set either way, e.g.
        // "UNLOCK\nSTAGE 12" for levelunlock 12.
        lockTip.SetActive(Global.Singleton.m_ConfigManager.weaponConfigs[id].levelunlock > 0);
        lockTipText.text = "UNLOCK\nSTAGE " + Global.Singleton.m_ConfigManager.weaponConfigs[id].levelunlock;
    }

    public void ChangeSkill()
    {
        List<int> skills = skillPanel.GetEquipedSkill();
        // The fallback keeps GetEquipedSkill's layout, with 0 for an empty slot 1: skill 7 alone
        // in inuse2 gives [0, 7].
        if(skills.Count==0)
        {
            int skill1 = 0;
            int skill2 = 0;
            foreach(KeyValuePair<int,int> kv in Global.Singleton.m_SaveManager.playerData.skillState)
            {
                if(kv.Value==(int)STATE_TYPE.inuse1)
                {
                    skill1 = kv.Key;
                }
                if(kv.Value==(int)STATE_TYPE.inuse2)
                {
                    skill2 = kv.Key;
                }
            }
            if(skill1!=0 || skill2!=0)
            {
                skills.Add(skill1);
            }
            if (skill2 != 0)
            {
                skills.Add(skill2);
            }
        }


        // pic_skill_0 is shown for a missing entry and for a 0 entry.
        if (skills.Count>0)
        {
            icon1.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + skills[0]);
        }
        else
        {
            icon1.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_0");
        }


        if (skills.Count > 1)
        {
            icon2.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + skills[1]);
        }
        else
        {
            icon2.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_0");
        }
    }

    /// <summary>
    /// This is the same 0.3 s alpha fade as the skill panel's gradual, run over this panel's
    /// images.
    /// </summary>
    public IEnumerator gradual(bool bOpen)
    {
        float startTime = Time.time;
        while (Time.time < startTime + 0.3f)
        {
            yield return null;
            for (int i = 0; i < AllImages.Count; i++)
            {

                Color color = AllImages[i].color;
                if (bOpen)
                {
                    color.a = Mathf.Lerp(0f, 1f, (Time.time - startTime) / 0.3f);
                }
                else
                {
                    color.a = Mathf.Lerp(1f, 0f, (Time.time - startTime) / 0.3f);
                }
                AllImages[i].color = color;
            }
        }
        for (int i = 0; i < AllImages.Count; i++)
        {

            Color color = AllImages[i].color;
            if (bOpen)
            {
                color.a = 1;
            }
            else
            {
                color.a = 0;
            }
            AllImages[i].color = color;
        }
    }
}
