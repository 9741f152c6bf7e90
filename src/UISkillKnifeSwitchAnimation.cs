/*
 * Animates transitions between the skill and weapon sides of the menu. KnifeToSkill clones the
 * weapon panel's two icons and flies them over 0.5 seconds onto the two skill slots, which stay
 * hidden until the clones arrive. SkillToKnife fades the weapon image in and stops any flight that
 * is under way. Both transitions share moving, movingEndTween and the two clones. Each schedules a
 * 0.52 second end call that clears this state, and a new transition kills the pending end call so
 * it can take over the clones. OnOpenSkillPanel and OnOpenWeaponPanel play the entry fades.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISkillKnifeSwitchAnimation : MonoBehaviour
{
	public UISelectWeaponButtonEvent weaponPanel;
	public UISelectSkillButtonEvent skillPanel;

	private bool moving = false;
	private Tween movingEndTween = null;
	private GameObject skill1, skill2;

	/// <summary>
	/// Pairs other than 0 to 1 and 1 to 0, such as -1 to 0 or 1 to 1, play nothing.
	/// </summary>
	public void OnPageChange(int from, int to)
	{
		if(from == 0 && to == 1)
		{
			SkillToKnife();
		}
		if(from == 1 && to == 0)
		{
			KnifeToSkill();
		}
	}

	void SkillToKnife()
	{
		weaponPanel.bigImage.color = new Color(1, 1, 1, 0.25f);
		DOTween.To(() => weaponPanel.bigImage.color, x => weaponPanel.bigImage.color = x, new Color(1, 1, 1, 1), 0.3f);

		// Kills the clones' tweens and the pending end call, so an earlier transition's end call
		// cannot clear state this one now owns.
		if(moving)
		{
			skill1.transform.DOKill();
			skill2.transform.DOKill();
			movingEndTween.Kill();
		}
		weaponPanel.icon1.gameObject.SetActive(false);
		weaponPanel.icon2.gameObject.SetActive(false);

		// 0.52 seconds lets the 0.5 second flight tweens finish first.
		movingEndTween = DOVirtual.DelayedCall(0.52f, () =>
		{
			if(skill1 != null)
			{
				// A flight cut short and not turned back: its icons go and the skill slots show.
				Destroy(skill1);
				Destroy(skill2);
				skillPanel.GetSkillIcon(1).SetActive(true);
				skillPanel.GetSkillIcon(2).SetActive(true);
			}
			skill1 = null;
			skill2 = null;
			moving = false;
		});
		moving = true;
	}

	void KnifeToSkill()
	{
		weaponPanel.bigImage2.color = new Color(1, 1, 1, 1);
		DOTween.To(() => weaponPanel.bigImage2.color, x => weaponPanel.bigImage2.color = x, new Color(1, 1, 1, 0.25f), 0.3f);

		if(moving)
		{
			movingEndTween.Kill();
		}
		// Turning back mid-flight reuses the existing clones from their current positions.
		// Otherwise fresh clones start at the icon positions, with scale reset to one because
		// their parent changes.
		if(skill1 != null)
		{
			skill1.transform.DOKill();
			skill2.transform.DOKill();
		}
		else
		{
			skill1 = Instantiate(weaponPanel.icon1.gameObject, transform);
			skill2 = Instantiate(weaponPanel.icon2.gameObject, transform);
			skill1.transform.localScale = Vector3.one;
			skill2.transform.localScale = Vector3.one;

			skill1.transform.position = weaponPanel.icon1.transform.position;
			skill2.transform.position = weaponPanel.icon2.transform.position;
		}

		GameObject target1 = skillPanel.GetSkillIcon(1), target2 = skillPanel.GetSkillIcon(2);

		// Size and position tween together over 0.5 seconds. Only skill2's move carries the
		// OnComplete, which handles both clones.
		DOTween.To(() => skill1.GetComponent<RectTransform>().sizeDelta, 
			x => skill1.GetComponent<RectTransform>().sizeDelta = x, 
			target1.GetComponent<RectTransform>().sizeDelta, 0.5f).SetEase(Ease.OutQuad);
		skill1.transform.DOMove(target1.transform.position, 0.5f).SetEase(Ease.OutQuad);

		DOTween.To(() => skill2.GetComponent<RectTransform>().sizeDelta, 
			x => skill2.GetComponent<RectTransform>().sizeDelta = x, 
			target2.GetComponent<RectTransform>().sizeDelta, 0.5f).SetEase(Ease.OutQuad);
		skill2.transform.DOMove(target2.transform.position, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
		{
			target1.SetActive(true);
			target2.SetActive(true);
			Destroy(skill1);
			Destroy(skill2);
			// The path "SkillBarIcon/SkillLevel" must exist under each slot. The level text then
			// fades from transparent to opaque in 0.2 seconds.
			Text skillLevel1 = target1.transform.Find("SkillBarIcon/SkillLevel").GetComponent<Text>();
			Text skillLevel2 = target2.transform.Find("SkillBarIcon/SkillLevel").GetComponent<Text>();
			skillLevel1.color = new Color(1, 1, 1, 0);
			skillLevel2.color = new Color(1, 1, 1, 0);
			DOTween.To(() => skillLevel1.color, x => skillLevel1.color = x, new Color(1, 1, 1, 1), 0.2f);
			DOTween.To(() => skillLevel2.color, x => skillLevel2.color = x, new Color(1, 1, 1, 1), 0.2f);
		});
		target1.SetActive(false);
		target2.SetActive(false);

		// Only drops the references. The clones are destroyed by the flight's OnComplete or by
		// SkillToKnife's end call.
		movingEndTween = DOVirtual.DelayedCall(0.52f, () =>
		{
			skill1 = null;
			skill2 = null;
			moving = false;
		});
		moving = true;
	}

	public void OnOpenSkillPanel()
	{
		skillPanel.AlphaAnimation();
		int equiped = TSingleton<Global>.Singleton.m_SaveManager.GetWeaponEquiped();
		// Loads the equipped weapon's big sprite from Resources using its prefab name plus "_l".
		// It fades to 0.25 alpha, the same value KnifeToSkill ends on.
		weaponPanel.bigImage2.sprite = Resources.Load<Sprite>("Knife/big/" + TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[equiped].prefab + "_l");
		weaponPanel.bigImage2.SetNativeSize();
		weaponPanel.bigImage2.color = new Color(1, 1, 1, 0);
		DOTween.To(() => weaponPanel.bigImage2.color, x => weaponPanel.bigImage2.color = x, new Color(1, 1, 1, 0.25f), 0.3f);
	}

	public void OnOpenWeaponPanel()
	{
		weaponPanel.bigImage.color = new Color(1, 1, 1, 0);
		DOTween.To(() => weaponPanel.bigImage.color, x => weaponPanel.bigImage.color = x, new Color(1, 1, 1, 1), 0.3f);
		weaponPanel.transform.Find("desc3").gameObject.SetActive(false);
		weaponPanel.transform.Find("desc4").gameObject.SetActive(false);
	}
}
