/*
 * A draggable skill icon in the selection UI. SetSkill stores the config, runs Init once, and
 * tints an unowned skill gray or shows a new-mark sibling. Init records the icon's parent and
 * position and finds DragParent under myGod. While dragged, the icon is moved under DragParent and
 * follows the pointer. One frame after the drag ends it returns to its original parent and
 * position, which empties DragParent and lets the slot receivers detect the drop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class SkillDragMe : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandler,IPointerUpHandler {

	public UISelectSkillButtonEvent myGod;
	public int index;

	public SkillConfig skillConfig {
		get;
		private set;
	}

	private Image image;
	private Vector2 originPosition;
	private Transform originParent;
	private Transform dragTransform;
	private bool bDrag = false;

	/// <summary>
	/// Reached only from SetSkill, so SetSkill must be called before any drag.
	/// </summary>
	private void Init()
	{
		this.image = this.GetComponent<Image>();
		this.originPosition = this.image.rectTransform.anchoredPosition;
		this.originParent = transform.parent;
		this.dragTransform = myGod.transform.Find("DragParent");
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		

		if (bDrag)
		{
				return;
		}
	}


	public void OnEndDrag(PointerEventData eventData)
	{
		this.StartCoroutine(this.EndDragCoroutine());
	}

	private IEnumerator EndDragCoroutine()
	{
		// Waiting one frame keeps the icon under DragParent through the release frame. The
		// receivers treat DragParent emptying afterward as the drop.
		yield return 0;
		transform.parent = originParent;
		// Set as first sibling so it sits behind its siblings again.
		transform.SetAsFirstSibling();
		this.image.rectTransform.anchoredPosition = this.originPosition;
		this.image.raycastTarget = true;
		bDrag = false;
	}

	//设置拖拽的技能
	//设置前保存原位置，以便返回
	public void SetSkill(SkillConfig sc)
	{
		
		if(this.image == null)
		{
			this.Init();
		}
		this.skillConfig = sc;
		this.image.sprite = null;
		gameObject.SetActive(true);

		switch (TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [sc.id]) {
		case (int)STATE_TYPE.notown:
			image.color = Color.gray;
			break;
		case (int)STATE_TYPE.newget:
                // Expects the parent to have at least two children, using child 1 as the new
                // marker.
                transform.parent.GetChild(1).gameObject.SetActive(true);
			break;
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		bDrag = false;
		this.transform.SetParent(this.dragTransform);
		// Raycasts are turned off so pointer-enter events reach the slot receivers beneath the
		// dragged icon.
		this.image.raycastTarget = false;

	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 localPoint;
		// The screen point is converted into DragParent's local space, because the icon is
		// parented there during the drag.
		RectTransformUtility.ScreenPointToLocalPointInRectangle (this.transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out localPoint);
		this.image.rectTransform.anchoredPosition = localPoint;
		bDrag = true;
	}



	public void OnPointerDown(PointerEventData eventData)
	{

	}

	
}
