/*
 * Builds a row of page indicator dots by cloning the template child at index 0. There is one dot
 * per weapon type plus a final skill dot, each shifted further left by interval. SelectType maps a
 * page to a dot: page 0 uses the skill dot at iconObjects[typeCount], and page k uses dot
 * typeCount - k. Awake builds the row from the config count, and every SetTypeCount call
 * instantiates another set of dots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISkill_Knife_PageTab : MonoBehaviour
{
    /// <summary>
    /// Spacing between neighbouring dots, subtracted from the anchored x position.
    /// </summary>
    public int interval;
    private int typeCount; // 武器类型数量
    private List<Sprite> normalIcon = new List<Sprite>();
    private List<Sprite> checkedIcon = new List<Sprite>();
    private List<Image> iconObjects = new List<Image>();
    private GameObject dot;
    private Sprite skill_normalIcon;
    private Sprite skill_checkedIcon;

    private void Awake()
    {
        skill_checkedIcon = Resources.Load<Sprite>("Art/dot_icon/dot_skill");
        skill_normalIcon = Resources.Load<Sprite>("Art/dot_icon/dot_skill_0");
        SetTypeCount(GetWeaponTypeCount());
    }

    /// <summary>
    /// Counts distinct weapon type values directly from the config manager.
    /// </summary>
    public int GetWeaponTypeCount()
    {
        List<int> list = new List<int>();
        foreach (WeaponConfig item in TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs)
        {
            if (!list.Contains(item.type))
            {
                list.Add(item.type);
            }
        }
        return list.Count;
    }

    public void SetTypeCount(int count)
    {
        iconObjects.Clear();
        typeCount = count;
        // Each clone is activated explicitly, so the template itself may stay inactive.
        dot = transform.GetChild(0).gameObject;
        // Sprites are added in reverse. With count 3, list positions 0, 1 and 2 hold the sprites
        // for types 2, 1 and 0, matching the dot at the same position.
        for (int i = count - 1; i >= 0; i--)
        {
            normalIcon.Add(Resources.Load<Sprite>("Art/dot_icon/dot_knife_" + i + "_0"));
            checkedIcon.Add(Resources.Load<Sprite>("Art/dot_icon/dot_knife_" + i));
        }
        for (int j = 0; j < count; j++)
        {
            GameObject dotObject = Instantiate(dot, transform);
            dotObject.SetActive(value: true);
            Image dotImage = dotObject.GetComponent<Image>();
            float x = dotImage.rectTransform.anchoredPosition.x - (float)interval * (float)j;
            float y = dotImage.rectTransform.anchoredPosition.y;
            dotImage.rectTransform.anchoredPosition = new Vector2(x, y);
            iconObjects.Add(dotImage);
        }
        skill_checkedIcon = Resources.Load<Sprite>("Art/dot_icon/dot_skill");
        skill_normalIcon = Resources.Load<Sprite>("Art/dot_icon/dot_skill_0");
        GameObject skillDotObject = Instantiate(dot, transform);
        skillDotObject.SetActive(value: true);
        Image skillDotImage = skillDotObject.GetComponent<Image>();
        // The skill dot sits one interval beyond the last weapon dot.
        float x2 = skillDotImage.rectTransform.anchoredPosition.x - (float)interval * (float)count;
        float y2 = skillDotImage.rectTransform.anchoredPosition.y;
        skillDotImage.rectTransform.anchoredPosition = new Vector2(x2, y2);
        iconObjects.Add(skillDotImage);
        CloseAllDot();
        // Page 1 is selected by default after building.
        SelectType(1);
    }

    public void SelectType(int index)
    {
        CloseAllDot();
        if (index == 0)
        {
            iconObjects[typeCount].sprite = skill_checkedIcon;
            return;
        }
        // With typeCount 3, page 1 gives dot 2, which shows the "dot_knife_0" sprite. index must
        // lie between 1 and typeCount, or the list access throws.
        int dotIndex = typeCount - index;
        iconObjects[dotIndex].sprite = checkedIcon[dotIndex];
    }

    private void CloseAllDot()
    {
        // Resets the skill dot and every weapon dot to its unchecked sprite, so SelectType leaves
        // exactly one dot checked.
        iconObjects[typeCount].sprite = skill_normalIcon;
        for (int i = 0; i < typeCount; i++)
        {
            iconObjects[i].sprite = normalIcon[i];
        }
    }
}
