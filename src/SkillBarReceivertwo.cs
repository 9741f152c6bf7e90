using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Drop target for the second skill slot. It mirrors SkillBarReceiver with states 3 and 4 swapped.
/// </summary>
public class SkillBarReceivertwo : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
	private static Transform dragParent;
	[SerializeField]
	private Transform myGod;
	[SerializeField]
	private SkillBarFrame myParent;
    SkillConfig skillConfig;
	bool bhave = false;
	Tween exitTween;


	private void Start()
	{
		// DragParent is static, so it is found once and shared by every instance.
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
           bhave= dragParent.childCount == 0? false:true;
        }
        catch { Debug.Log("pause"); }
		
        if (bhave)
        {
            // The dragged icon's object name must parse as an int that is a key of skillConfigs.
            skillConfig = (TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs)[int.Parse(dragParent.GetChild(0).name)];
        }


    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Cleared 0.1 s late, so a release just after leaving still reaches Update; coming back
        // in before then cancels it.
        exitTween = DOVirtual.DelayedCall(0.1f, () => bhave = false);

    }

	private IEnumerator DragSkillCoroutine()
	{
		while (bhave) {
			yield return 0;
			if (dragParent.childCount == 0) {
				bhave = false;
			}
		}
	}

	private void Update()
	{
		if (bhave && dragParent.childCount == 0) {
			int index1 = 0, index2 = 0;
			// Here index1 is the second-slot skill (state 4) and index2 the first-slot skill
			// (state 3).
			foreach (var kv in TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState) {
				if (kv.Value == 4) {
					index1 = kv.Key;
				} else if (kv.Value == 3) {
					index2 = kv.Key;
				}
			}
			// If the dropped skill already holds the first slot, nothing changes. Otherwise the
			// old second-slot skill falls to 2 and the dropped one becomes 4.
			if (index1 != 0 && this.skillConfig.id != index2) {
				TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [index1] = 2;
			}
			Debug.LogError(this.skillConfig.id+"     ------222222------   "+index2);
			if (this.skillConfig.id != index2) {
				TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [this.skillConfig.id] = 4;
				TSingleton<Global>.Singleton.m_SaveManager.SaveData ();
			}
			EventManager.TriggerEvent(EVENT_TYPE.UPADETSKILLICON, null);

            bhave = false;
		}
	}
}
