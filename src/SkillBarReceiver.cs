using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Drop target for the first skill slot. A drop counts when the shared DragParent becomes empty
/// while bhave is set.
/// </summary>
public class SkillBarReceiver : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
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
		Debug.LogError ("-------------------------------1111111OnPointerEnter");
        try
        {
           // Any exception here is only logged, and bhave keeps its previous value.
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
			// State 3 marks the first-slot skill and 4 the second. If nothing matches, the index
			// stays 0.
			foreach (var kv in TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState) {
				if (kv.Value == 3) {
					index1 = kv.Key;
				} else if (kv.Value == 4) {
					index2 = kv.Key;
				}
			}
			// If the dropped skill already holds the second slot, nothing changes. Otherwise the
			// old first-slot skill falls to state 2 and the dropped one becomes 3.
			if (index1 != 0 && this.skillConfig.id != index2) {
				TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [index1] = 2;
			}
			Debug.LogError(this.skillConfig.id+"     ------11111111111------   "+index2);
			if (this.skillConfig.id != index2) {
				TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [this.skillConfig.id] = 3;
				TSingleton<Global>.Singleton.m_SaveManager.SaveData ();
			}
			// Raised on every drop, including the unchanged case.
			EventManager.TriggerEvent(EVENT_TYPE.UPADETSKILLICON, null);

            bhave = false;
		}
	}
}
