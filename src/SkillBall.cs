/*
 * A collectible that fires when a collider enters its trigger. It plays a detached burst effect,
 * destroys itself, and grants its stored skill to the knives. SetSkill must run first to choose
 * the sprite and the skill id.
 */
using System;
using UnityEngine;

public class SkillBall : Item
{
	private static GameObject skillball_boom;
	private int skillID;

	public void SetSkill(int index)
	{
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Skill/ball/skillball_" + index);
		this.skillID = index;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// The prefab is loaded once and cached in a static field that every ball shares.
		if (SkillBall.skillball_boom == null) {
			SkillBall.skillball_boom = Resources.Load<GameObject>("Skill/prefab/skillball_boom");
		}
		GameObject boom = UnityEngine.Object.Instantiate<GameObject>(SkillBall.skillball_boom, base.transform);
		// The burst is unparented so it outlives the ball, which is destroyed below.
		boom.transform.SetParent (null);
		boom.GetComponent<ParticleSystem> ().Play ();
		UnityEngine.Object.Destroy (boom, 1f);
		// Destroy takes effect at the end of the frame, so the skill grant below still runs.
		UnityEngine.Object.Destroy (base.gameObject);
		var list = TSingleton<Global>.Singleton.m_GameManager.knifeManager.knifeList;
		if (this.skillID == 5) {
			// Skill 5 goes to the last two knives. With fewer than two knives nothing is granted
			// and no event is raised.
			if (list.Count > 1) {
				list[list.Count - 1].AddSkill(SkillManager.CreateSkill(this.skillID));
				list[list.Count - 2].AddSkill(SkillManager.CreateSkill(this.skillID));
				EventManager.TriggerEvent (EVENT_TYPE.OnKnifeTipChange, null);
			} 
		} else {
			if (list.Count > 0) {
				list[list.Count - 1].AddSkill(SkillManager.CreateSkill(this.skillID));
				EventManager.TriggerEvent (EVENT_TYPE.OnKnifeTipChange, null);
			}
		}
	}
}
