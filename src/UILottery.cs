using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 抽奖结果界面 (WeaponLottery): gives a weapon or a skill, saves it and shows it until closed.
/// While it is open after a boss, GameManager holds the game in the boss reward state.
/// </summary>
public class UILottery : MonoBehaviour
{
    public Image icon;  // the prize picture
    public Text title;  // what kind of prize
    public Text desc;   // which weapon type, or the skill and its level
    public UISkillKnifePanelEvent skillKnifePanel;  // the skill and weapon menu that shows what is owned

    /// <summary>
    /// type 0: give weapon index (boss unlock, wheel prize); type > 0: draw an unowned weapon of that type.
    /// </summary>
    public void ShowWeapon(int type, int index = -1)
    {
        ConfigManager config = TSingleton<Global>.Singleton.m_ConfigManager;
        PlayerData data = TSingleton<Global>.Singleton.m_SaveManager.playerData;
        if (type > 0)
        {
            List<int> notOwned = new List<int>();
            for (int i = 0; i < config.weaponConfigs.Count; i++)
            {
                if (config.weaponConfigs[i].type == type && data.knifeState[i] == (int)STATE_TYPE.notown)
                {
                    notOwned.Add(i);
                }
            }
            if (notOwned.Count == 0)
            {
                Debug.LogWarning("No weapon of type " + type + " left to draw");
                return;
            }
            index = notOwned[Random.Range(0, notOwned.Count)];
        }

        if (data.knifeState[index] == (int)STATE_TYPE.notown)
        {
            data.knifeState[index] = (int)STATE_TYPE.newget;
        }
        TSingleton<Global>.Singleton.m_SaveManager.SaveData();
        // The coin lottery (type > 0) rebuilds the menu itself.
        if (type == 0)
        {
            ShowInMenu();
        }

        WeaponConfig weapon = config.weaponConfigs[index];
        icon.sprite = Resources.Load<Sprite>("Knife/big/" + weapon.prefab + "_l");
        title.text = TSingleton<Global>.Singleton.m_LangManager.GetTranslation("weapon_lottery");
        desc.text = string.Empty;
        foreach (WeaponCatalogConfig catalog in config.weaponCatalogConfigs)
        {
            if (catalog.type == weapon.type)
            {
                desc.text = TSingleton<Global>.Singleton.m_LangManager.GetTranslation(catalog.desc);
            }
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Draws a skill below its top level by luckyWeight: a locked one is unlocked (state 1, level 1),
    /// an owned one goes up a level.
    /// </summary>
    public void ShowSkill()
    {
        Dictionary<int, SkillConfig> skills = TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs;
        PlayerData data = TSingleton<Global>.Singleton.m_SaveManager.playerData;

        List<SkillConfig> candidates = new List<SkillConfig>();
        foreach (SkillConfig sc in skills.Values)
        {
            if (data.skillLevel[sc.id] < sc.param1.Count)
            {
                candidates.Add(sc);
            }
        }
        // Every skill at its top level: any may be drawn, nothing changes.
        if (candidates.Count == 0)
        {
            candidates.AddRange(skills.Values);
        }

        float total = 0;
        foreach (SkillConfig sc in candidates)
        {
            total += sc.luckyWeight;
        }
        float lucky = Random.Range(0f, total);
        SkillConfig prize = candidates[candidates.Count - 1];
        foreach (SkillConfig sc in candidates)
        {
            if (lucky < sc.luckyWeight)
            {
                prize = sc;
                break;
            }
            lucky -= sc.luckyWeight;
        }

        if (data.skillState[prize.id] == (int)STATE_TYPE.notown)
        {
            data.skillState[prize.id] = (int)STATE_TYPE.newget;
            data.skillLevel[prize.id] = 1;
        }
        else
        {
            data.skillLevel[prize.id] = Mathf.Min(data.skillLevel[prize.id] + 1, prize.param1.Count);
        }
        TSingleton<Global>.Singleton.m_SaveManager.SaveData();
        ShowInMenu();

        icon.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + prize.id);
        title.text = TSingleton<Global>.Singleton.m_LangManager.GetTranslation("skill_lottery");
        desc.text = TSingleton<Global>.Singleton.m_LangManager.GetTranslation(prize.name) + " LV." + data.skillLevel[prize.id];
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the menu from the save once it has been built (LoadAll sets its skillList); a menu not
    /// yet built reads the save when it first opens.
    /// </summary>
    void ShowInMenu()
    {
        if (skillKnifePanel.skillList != null)
        {
            skillKnifePanel.LoadAll(true);
        }
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
