/*
 * Holds the two skill bar slots and keeps them in step with saved skill states, where inuse1 and
 * inuse2 mark slot 1 and slot 2. Start and UpdateSkillIcon fill the slots from skillState and
 * clear any slot left empty. The update also runs whenever UPADETSKILLICON fires while the panel
 * is enabled. A frame click equips a skill into the first free slot or unequips it, writing the
 * state back to the save data. The rest fades panel images, shakes full slots and hands out slot
 * icons and equipped ids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISelectSkillButtonEvent : MonoBehaviour
{
    [SerializeField]
    private SkillBarFrame skillBar1;
    [SerializeField]
    private SkillBarFrame skillBar2;
    [SerializeField]
    private List<Image> AllImages;

    public Dictionary<int, SkillConfig> skillList;
    // Use this for initialization
    void Start()
    {
        Debug.LogError("UpdateIcon111111111111111111");
        skillList = Global.Singleton.m_ConfigManager.skillConfigs;
        // Only the first inuse1 and first inuse2 skill found fill a slot, since each check needs
        // that slot to be still empty.
        foreach (KeyValuePair<int, int> kv in Global.Singleton.m_SaveManager.playerData.skillState)
        {
            if (kv.Value == (int)STATE_TYPE.inuse1 && skillBar1.IsEmtpy())
            {
                skillBar1.SetSkill(skillList[kv.Key], true);
            }

            if (kv.Value == (int)STATE_TYPE.inuse2 && skillBar2.IsEmtpy())
            {
                skillBar2.SetSkill(skillList[kv.Key], true);
            }

        }
        if (skillBar1.IsEmtpy())
        {
            skillBar1.SetSkill(null, false);
        }
        if (skillBar2.IsEmtpy())
        {
            skillBar2.SetSkill(null, false);
        }
    }
    /// <summary>
    /// Unlike Start, each match overwrites its slot, so the last inuse1 or inuse2 entry enumerated
    /// wins.
    /// </summary>
    public void UpdateSkillIcon(object param)
    {
        Debug.LogError("UpdateIcon222222222222222222222222");
        skillList = Global.Singleton.m_ConfigManager.skillConfigs;
        foreach (KeyValuePair<int, int> kv in Global.Singleton.m_SaveManager.playerData.skillState)
        {
            if (kv.Value == (int)STATE_TYPE.inuse1)
            {
                skillBar1.SetSkill(skillList[kv.Key], true);
            }

            if (kv.Value == (int)STATE_TYPE.inuse2)
            {
                skillBar2.SetSkill(skillList[kv.Key], true);
            }

        }
        if(skillBar1.IsEmtpy())
        {
            skillBar1.SetSkill(null, false);
        }
        if (skillBar2.IsEmtpy())
        {
            skillBar2.SetSkill(null, false);
        }

    }
    /// <summary>
    /// Listening only while enabled pairs with OnDisable, so a disabled panel gets no redraw event.
    /// </summary>
    private void OnEnable()
    {
        EventManager.StartListening(EVENT_TYPE.UPADETSKILLICON, UpdateSkillIcon);
    }

    private void OnDisable()
    {
        EventManager.StopListening(EVENT_TYPE.UPADETSKILLICON, UpdateSkillIcon);
    }

    /// <summary>
    /// Alpha is zeroed first so the fade-in starts from transparent.
    /// </summary>
    public void AlphaAnimation()
    {
        for (int i = 0; i < AllImages.Count; i++)
        {
            Color color = AllImages[i].color;
            color.a = 0;
            AllImages[i].color = color;
        }
        StartCoroutine(gradual(true));
    }

    /// <summary>
    /// Moves right for 0.08 s, left at double speed for 0.08 s and right again for 0.08 s, then
    /// resets the local position, which removes drift from uneven frame times.
    /// </summary>
    IEnumerator Tremble(GameObject icon)
    {
        float startTime = Time.time;
        float disTime = 0.08f;
        float delta = 4;
        while (Time.time < startTime + disTime)
        {
            icon.transform.Translate(Time.deltaTime * delta, 0, 0);
            yield return 0;
        }
        while (Time.time < startTime + disTime * 2)
        {
            icon.transform.Translate(Time.deltaTime * -delta * 2, 0, 0);
            yield return 0;
        }
        while (Time.time < startTime + disTime * 3)
        {
            icon.transform.Translate(Time.deltaTime * delta, 0, 0);
            yield return 0;
        }

        icon.transform.localPosition = Vector3.zero;
    }

    /// <param name="name">技能ID</param>
    public void OnSkillFrameClick(string name)
    {
        int id = int.Parse(name);

        // A newget skill becomes own first, so a first click both clears the new mark and falls
        // into the own case to equip it.
        if (Global.Singleton.m_SaveManager.playerData.skillState[id] == (int)STATE_TYPE.newget)
        {
            Global.Singleton.m_SaveManager.playerData.skillState[id] = (int)STATE_TYPE.own;
        }

        switch (Global.Singleton.m_SaveManager.playerData.skillState[id])
        {
            // Equips into slot 1, else slot 2; with both full, nothing changes and both slot icons
            // shake instead.
            case (int)STATE_TYPE.own:
                if (skillBar1.IsEmtpy())
                {
                    Global.Singleton.m_SaveManager.playerData.skillState[id] = (int)STATE_TYPE.inuse1;
                    skillBar1.SetSkill(skillList[id], false);
                }
                else if (skillBar2.IsEmtpy())
                {
                    Global.Singleton.m_SaveManager.playerData.skillState[id] = (int)STATE_TYPE.inuse2;
                    skillBar2.SetSkill(skillList[id], false);
                }
                else
                {
                    StartCoroutine(Tremble(TransformHelper.FindChild(skillBar1.transform, "SkillBarIcon").gameObject));
                    StartCoroutine(Tremble(TransformHelper.FindChild(skillBar2.transform, "SkillBarIcon").gameObject));
                }
                break;
            // Unequips only when the slot really holds this id, so a stale state can't clear
            // another skill's slot.
            case (int)STATE_TYPE.inuse1:
                if (skillBar1.skillConfig != null && skillBar1.skillConfig.id == id)
                {
                    Global.Singleton.m_SaveManager.playerData.skillState[id] = (int)STATE_TYPE.own;
                    skillBar1.SetSkill(null, false);
                }
                break;
            case (int)STATE_TYPE.inuse2:
                if (skillBar2.skillConfig != null && skillBar2.skillConfig.id == id)
                {
                    Global.Singleton.m_SaveManager.playerData.skillState[id] = (int)STATE_TYPE.own;
                    skillBar2.SetSkill(null, false);
                }
                break;
        }

    }

    /// <summary>
    /// Fades AllImages in over 0.3 s for true and out for false; at 0.15 s, alpha is 0.5. The yield
    /// comes first, and the last loop sets the end alpha exactly, since the time test stops before
    /// reaching 1.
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


    /// <summary>
    /// Copies slot 1's IconParent for index 1 and slot 2's for any other index, under parent, at
    /// unit scale and the original's world position.
    /// </summary>
    public GameObject GetSkillIconClone(int index, Transform parent)
    {
        GameObject go;
        if (index == 1)
        {
            go = GameObject.Instantiate(skillBar1.transform.Find("IconParent").gameObject, parent);
            go.transform.localScale = Vector3.one;
            go.transform.position = skillBar1.transform.Find("IconParent").transform.position;
        }
        else
        {
            go = GameObject.Instantiate(skillBar2.transform.Find("IconParent").gameObject, parent);
            go.transform.localScale = Vector3.one;
            go.transform.position = skillBar2.transform.Find("IconParent").transform.position;
        }
        return go;
    }

    public GameObject GetSkillIcon(int index)
    {
        if (index == 1)
        {
            return skillBar1.transform.Find("IconParent").gameObject;
        }
        else
        {
            return skillBar2.transform.Find("IconParent").gameObject;
        }
    }

    public void ReloadSkill()
    {
        if(!skillBar1.IsEmtpy())
        {
            skillBar1.RefreshInfo(skillBar1.skillConfig);
        }
        if (!skillBar2.IsEmtpy())
        {
            skillBar2.RefreshInfo(skillBar2.skillConfig);
        }
    }

    /// <returns>返回已装备的技能ID</returns>
    public List<int> GetEquipedSkill()
    {
        // Slot 1 empty with slot 2 holding 7 gives [0, 7]; slot 1 holding 5 alone gives [5]; both
        // empty gives an empty list.
        List<int> skills = new List<int>();
        // An empty slot 1 before a full slot 2 counts as 0, so each id keeps its slot's place.
        if (!skillBar1.IsEmtpy() || !skillBar2.IsEmtpy())
        {
            skills.Add(skillBar1.IsEmtpy() ? 0 : skillBar1.skillConfig.id);
        }
        if (!skillBar2.IsEmtpy())
        {
            skills.Add(skillBar2.skillConfig.id);
        }
        return skills;
    }
}
