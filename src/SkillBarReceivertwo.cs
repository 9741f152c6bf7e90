/*
 * Drop target for the second skill slot. Entering while an icon sits under the shared DragParent
 * records the skill whose id is that icon's name. When DragParent empties while isDragOver still
 * holds, Update puts the skill into state inuse2, demotes the previous second-slot skill to own,
 * saves, and raises UPADETSKILLICON. A skill already in the first slot is left there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class SkillBarReceivertwo : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
	/// <summary>
	/// Found once from myGod and shared by every instance through the static field.
	/// </summary>
	private static Transform dragParent;
	[SerializeField]
	private Transform myGod;
	[SerializeField]
	private SkillBarFrame myParent;
    SkillConfig skillConfig;
	bool isDragOver = false;
	Tween exitTween;


	private void Start()
	{
		if (dragParent == null) {
			dragParent = TransformHelper.FindChild (myGod, "DragParent");
		}


	}



    public void OnPointerEnter(PointerEventData eventData)
    {
        if (exitTween != null)
            exitTween.Kill();
    
        try
        {
           // A child under DragParent means an icon is being dragged. If dragParent is null, the
           // catch only logs and the flag keeps its previous value.
           isDragOver= dragParent.childCount == 0? false:true;
        }
        catch { Debug.Log("pause"); }
		
        if (isDragOver)
        {
            // The dragged icon's name must parse as an integer skill id, or int.Parse throws.
            skillConfig = (TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs)[int.Parse(dragParent.GetChild(0).name)];
        }


    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Cleared 0.1 s late, so a release just after leaving still reaches Update; coming back
        // in before then cancels it.
        exitTween = DOVirtual.DelayedCall(0.1f, () => isDragOver = false);

    }

	private IEnumerator DragSkillCoroutine()
	{
		while (isDragOver) {
			yield return 0;
			if (dragParent.childCount == 0) {
				isDragOver = false;
			}
		}
	}

	private void Update()
	{
		// The drop shows up here one frame after release, when SkillDragMe's end-drag coroutine
		// moves the icon back out of DragParent.
		if (isDragOver && dragParent.childCount == 0) {
			int thisSlotSkill = 0, otherSlotSkill = 0;
			// Here thisSlotSkill is the second-slot skill (state 4) and otherSlotSkill the first-slot skill
			// (state 3).
			foreach (var kv in TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState) {
				if (kv.Value == (int)STATE_TYPE.inuse2) {
					thisSlotSkill = kv.Key;
				} else if (kv.Value == (int)STATE_TYPE.inuse1) {
					otherSlotSkill = kv.Key;
				}
			}
			// Example: slot 2 holds 7 and slot 1 holds 3. Dropping 5 sets 7 to own and 5 to
			// inuse2. Dropping 3 changes no state and only raises the event.
			if (thisSlotSkill != 0 && this.skillConfig.id != otherSlotSkill) {
				TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [thisSlotSkill] = (int)STATE_TYPE.own;
			}
			Debug.LogError(this.skillConfig.id+"     ------222222------   "+otherSlotSkill);
			if (this.skillConfig.id != otherSlotSkill) {
				TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [this.skillConfig.id] = (int)STATE_TYPE.inuse2;
				TSingleton<Global>.Singleton.m_SaveManager.SaveData ();
			}
			EventManager.TriggerEvent(EVENT_TYPE.UPADETSKILLICON, null);

            // Cleared so that one drop is handled once.
            isDragOver = false;
		}
	}
}
