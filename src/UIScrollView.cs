/*
 * Builds and drives a paged horizontal scroll with one skill page and one page per weapon type,
 * filled with icons from config and save data. Page 0 is skills and page n holds weapons of type
 * n. The scrollbar value for a page is page times dimensions. A drag either swipes pages, easing
 * the scrollbar with a coroutine, or, when it starts on an owned skill icon, locks horizontal
 * scrolling and drags a copy of that icon under skillDragParent. LoadAll must run before paging,
 * since it sets the page count and step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    [HideInInspector]
    public int page;
    private int knifeTypeCount;
    /// <summary>
    /// Scrollbar step per page is 1 / knifeTypeCount; with 3 types, pages 0..3 map to 0, 0.333,
    /// 0.667 and 1.
    /// </summary>
    private float dimensions;
    private List<GameObject> panelList = new List<GameObject>();

    public UISkillKnifePanelEvent uiSkillKnifePanelEvent;
    public UISkill_Knife_PageTab uiSkill_Knife_PageTab;
    public GameObject panelPrefab;
    public GameObject imagePrefab;
    public Transform contentObject;
    public Scrollbar sb;
    public RectTransform content;
    public RectTransform skillDragParent;

    private ScrollRect scrollRect;

    private bool bDrag;

    private List<WeaponConfig> weaponList;
    public Dictionary<int, SkillConfig> skillList;

    private bool bInit;

    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    /// <summary>
    /// Jumps straight to a page with no easing, no clamping and no call to uiSkillKnifePanelEvent.
    /// </summary>
    public void SelectPage(int index)
    {
        page = index;
        sb.value = index * dimensions;

    }

    /// <summary>
    /// For each saved skill, found by id under content, selectImage shows only when the skill is
    /// equipped in either slot, and an equipped skill also loses its newImage.
    /// </summary>
    public void SelectSkillFrame()
    {
        foreach(KeyValuePair<int,int> kv in Global.Singleton.m_SaveManager.playerData.skillState)
        {
            TransformHelper.FindChild(content, kv.Key.ToString()).Find("selectImage").gameObject.SetActive(kv.Value == (int)STATE_TYPE.inuse1 || kv.Value == (int)STATE_TYPE.inuse2);
            if (kv.Value == (int)STATE_TYPE.inuse1 || kv.Value == (int)STATE_TYPE.inuse2)
            {
                TransformHelper.FindChild(content, kv.Key.ToString()).Find("newImage").gameObject.SetActive(false);
            }
        }
    }

    /// <param name="origin">原来的序号</param>
    /// <param name="now">现在点击的序号</param>
    public void SelectWeaponFrame(int origin, int now)
    {
        // The search starts at child 2 of content, looks for icons named id + 1, and stops once
        // both icons are found, whether on the same page or on different pages.
        for (int i = 2, childCount = content.childCount; i < childCount; i++)
        {
            Transform ori;
            Transform n;
            // Unity's Transform converts to false when Find returns null, so each branch runs only
            // where that icon exists on this page.
            if (ori = content.GetChild(i).Find((origin + 1).ToString()))
            {
                ori.Find("selectImage").gameObject.SetActive(false);
            }

            if (n = content.GetChild(i).Find((now + 1).ToString()))
            {
                n.Find("selectImage").gameObject.SetActive(true);
                n.Find("newImage").gameObject.SetActive(false);
            }
            if(ori!=null&&n!=null)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Steps the page by delta, clamped to 0..knifeTypeCount, and eases there; with 3 types, page 3
    /// plus 1 stays 3.
    /// </summary>
    public void SelectPageDynamic(int delta)
    {
        // Stops any easing still running, so two coroutines don't pull the scrollbar at once.
        StopAllCoroutines();
        page += delta;
        if (page < 0)
        {
            page = 0;
        }
        else if (page > knifeTypeCount)
        {
            page = knifeTypeCount;
        }
        uiSkillKnifePanelEvent.ChangeMenu(page);

        endValue = page * dimensions;
        StartCoroutine(SbValue(endValue));
        // Arriving on the skill page raises UPADETSKILLICON, which the skill panel listens for to
        // redraw its slot icons.
        if(page==0)
        {
            EventManager.TriggerEvent(EVENT_TYPE.UPADETSKILLICON, null);
        }
    }

    /// <summary>
    /// Builds once; later calls return early unless force is true. With 4 types it creates 5
    /// panels: the skill page plus one per type.
    /// </summary>
    public void LoadAll(int typeCount, bool force=false)
    {
        if (!force && bInit)
        {
            return;
        }
        bInit = true;

        knifeTypeCount = typeCount;

        weaponList = Global.Singleton.m_ConfigManager.weaponConfigs;
        skillList = Global.Singleton.m_ConfigManager.skillConfigs;

        // Destroys panels from a previous build so a forced reload doesn't stack pages.
        ClearScroll();

        for (int i = 0; i < knifeTypeCount + 1; i++)
        {
            GameObject go = GameObject.Instantiate(panelPrefab, contentObject);
            go.SetActive(true);
            panelList.Add(go);

        }

        panelList[0].name = "panel_skill";

        dimensions = 1f / (knifeTypeCount);
        LoadSkill();
        LoadWeapon();
    }

    void ClearScroll()
    {
        for (int i = 0; i < panelList.Count; i++)
        {
            GameObject.Destroy(panelList[i]);
        }
        panelList.Clear();
    }

    /// <summary>
    /// Adds one icon per configured skill to page 0, named by skill id so that clicks and drags can
    /// parse it back. Every config key must also be a key in skillState, or the lookup throws.
    /// </summary>
    void LoadSkill()
    {
        foreach(KeyValuePair<int,SkillConfig> kv in skillList)
        {
            bool owned = !(Global.Singleton.m_SaveManager.playerData.skillState[kv.Key] == (int)STATE_TYPE.notown);

            //Image图标帧
            GameObject imageObj = GameObject.Instantiate(imagePrefab, panelList[0].transform);
            imageObj.SetActive(true);

            //Image元素
            imageObj.tag = "SkillIcon";
            imageObj.name = kv.Key.ToString();
            Image knifeImage = imageObj.transform.Find("knifeImageC").GetComponent<Image>();
            if (owned)
            {
                knifeImage.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + kv.Key);
            }
            else
            {
                knifeImage.sprite = Resources.Load<Sprite>("Skill/Notowned/pic_skill_" + kv.Key);
            }
            knifeImage.SetNativeSize();

            if (owned)
            {
                Transform bg = imageObj.transform.Find("skill_level_bg");
                Text levelText = bg.GetChild(0).GetComponent<Text>();
                bg.gameObject.SetActive(true);
                levelText.text = "LV." + Global.Singleton.m_SaveManager.playerData.skillLevel[kv.Key];
            }

            imageObj.transform.Find("selectImage").gameObject.SetActive(Global.Singleton.m_SaveManager.playerData.skillState[kv.Key] == (int)STATE_TYPE.inuse1 || Global.Singleton.m_SaveManager.playerData.skillState[kv.Key] == (int)STATE_TYPE.inuse2);
            
            if (Global.Singleton.m_SaveManager.playerData.skillState[kv.Key] == (int)STATE_TYPE.newget)
            {
                imageObj.transform.Find("newImage").gameObject.SetActive(true);
            }            
        }
    }

    /// <summary>
    /// Puts each weapon on the page of its type. knifeState is read by list position i, so list
    /// order must match the save's order.
    /// </summary>
    void LoadWeapon()
    {
        for (int i = 0; i < weaponList.Count; i++)
        {
            GameObject go = GameObject.Instantiate(imagePrefab, panelList[weaponList[i].type].transform);
            go.SetActive(true);
            go.name = weaponList[i].id.ToString();

            if (Global.Singleton.m_SaveManager.playerData.knifeState[i] != (int)STATE_TYPE.notown)
            {

                // Frame sprites are numbered from type - 1, so type 1 uses bg_weapon0.
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Art/bg_frame/bg_weapon" + (weaponList[i].type-1));

                Image knifeImage = go.transform.Find("knifeImageC").GetComponent<Image>();
                knifeImage.sprite = Resources.Load<Sprite>("Knife/little/" + weaponList[i].prefab + "_s");
                knifeImage.SetNativeSize();

                go.transform.Find("selectImage").gameObject.SetActive(Global.Singleton.m_SaveManager.GetWeaponEquiped() == i);
                if (Global.Singleton.m_SaveManager.playerData.knifeState[i] == (int)STATE_TYPE.newget)
                {
                    go.transform.Find("newImage").gameObject.SetActive(true);
                }                
            }
            else
            {
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Art/bg_frame/bg_weapon_un" + (weaponList[i].type - 1));
                Image knifeImage = go.transform.Find("knifeImageC").GetComponent<Image>();
                knifeImage.sprite = Resources.Load<Sprite>("Knife/NotOwned/" + weaponList[i].prefab + "_s_0");
                knifeImage.SetNativeSize();
                knifeImage.color = new Color(198f / 255f, 221f / 255f, 227f / 255f);
            }

        }
    }

    /// <summary>
    /// beginValue is recorded for every drag so OnEndDrag can measure the swipe.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.pointerEnter.CompareTag("SkillIcon") && Global.Singleton.m_SaveManager.playerData.skillState[int.Parse(eventData.pointerEnter.name)]!=(int)STATE_TYPE.notown)
        {
            GameObject go = Instantiate(eventData.pointerEnter, Vector3.zero, Quaternion.identity, skillDragParent);
            go.name = eventData.pointerEnter.name;
            // The copy must not block raycasts, so the drop target under the pointer is seen at
            // the end of the drag.
            go.GetComponent<Image>().raycastTarget = false;

            bDrag = true;
            scrollRect.horizontal = false;
            beginValue_skillIcon = eventData.pointerEnter.GetComponent<RectTransform>().position.x;
        }
        else
        {
            bDrag = false;
        }

        beginValue = sb.value;
    }

    public void OnEndDrag(PointerEventData eventData)
    {

        if (bDrag)
        {
            // An icon that is dropped off the skill bar and moved more than 1 world unit left of
            // its start becomes a swipe. bDrag is cleared and beginValue lowered by 0.02, so with
            // the scrollbar unchanged the difference is +0.02 and the page steps forward.
            if (eventData.pointerEnter.name != "SkillBarIcon")
            {
                if (skillDragParent.position.x < beginValue_skillIcon-1)
                {
                    bDrag = false;
                    beginValue -= 0.02f;
                    
                }
            }

            if (skillDragParent.childCount > 0)
            {
                Destroy(skillDragParent.GetChild(0).gameObject);
            }


            scrollRect.horizontal = true;
            skillDragParent.anchoredPosition = Vector2.zero;
        }

        if (!bDrag)
        {
            endValue = sb.value;
            // Any move over 0.01 changes the page by exactly one in the swipe's direction; smaller
            // moves snap back to the current page.
            if (Mathf.Abs(endValue - beginValue) > 0.01f)
            {
                StopAllCoroutines();
                page += Mathf.RoundToInt(Mathf.Sign(endValue - beginValue));
                if(page<0)
                {
                    page = 0;
                }
                else if(page>knifeTypeCount)
                {
                    page = knifeTypeCount;
                }
                uiSkillKnifePanelEvent.ChangeMenu(page);
                endValue = page * dimensions;
                StartCoroutine(SbValue(endValue));
            }
            else
            {
                endValue = page * dimensions;
                sb.value = endValue;
            }

        }
    }

    float beginValue;
    float endValue;

    /// <summary>
    /// Moves the scrollbar a frame-rate-scaled share toward endV each frame, about 17% at 60 fps,
    /// and sets it exactly once it is within 0.005.
    /// </summary>
    IEnumerator SbValue(float endV)
    {
        while (true)
        {
            sb.value = Mathf.Lerp(sb.value, endV, Time.deltaTime * 10);
            if (Mathf.Abs(sb.value - endV) < 0.005f)
            {
                break;
            }
            yield return null;
        }
        sb.value = endV;
    }

    float beginValue_skillIcon;
    /// <summary>
    /// Keeps the drag root under the pointer, converting the screen point into the parent rect's
    /// local space.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {


        if (bDrag)
        {
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out pos);
            skillDragParent.anchoredPosition = pos;
        }
    }
}
