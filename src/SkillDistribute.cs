/*
 * Hands the equipped skills to knives each round. Init builds one runtime record per id through
 * SkillManager.CreateSkill and gives interval skills a random start. Distribute reverses the knife
 * list and checks each record's saved state. Interval skills in slot 1 or slot 2 tag knives from
 * the front or the back of the list, and passive skills tag every knife. It then adds the knife
 * count to a running counter and restores the list order. SetFristSkill rewrites the first slot in
 * save data and reruns SkillManager.Init, which rebuilds these records.
 */
using System;
using UnityEngine;

public class SkillDistribute
{
	
	private KnifeManager knifeManager;
	private PieceManager pieceManager;
	private int count = 0;
	/// <summary>
	/// Null until Init runs. Distribute returns early while it is null or empty.
	/// </summary>
	private SkillDataRuntime[] skills = null;

	/// <summary>
	/// ids holds the equipped ids, the first-slot id first when both are set. Only interval skills
	/// get a random start offset.
	/// </summary>
	public void Init(int[] ids){
		knifeManager = TSingleton<Global>.Singleton.m_GameManager.knifeManager;
		pieceManager = TSingleton<Global>.Singleton.m_GameManager.pieceManager;
		count = 0;

		skills = new SkillDataRuntime[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			skills [i] = new SkillDataRuntime ();
			skills [i].id = ids[i];
			skills [i].skill = SkillManager.CreateSkill(ids[i]);
			// The test looks only at the direct base type, so only direct subclasses of
			// IntervalSkill get a start offset.
			if (skills [i].skill.GetType ().BaseType == typeof(IntervalSkill)) {
				CalStart (i);
			}
		}
	}

	//发放技能,id为0的技能为无效技能 
	public void Distribute(){
		if (skills == null || skills.Length == 0) {
			return;
		}
		// Reversed for the length of the loop and reversed back at the end, so index 0 here is the
		// last knife of the list as stored.
		knifeManager.knifeList.Reverse();

		int slot = 0;

		for (int i = 0; i < skills.Length; i++) {
			// State 3 passes slot 1 and state 4 passes 2. A skill in neither state is skipped.
			if (TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [skills [i].id] == (int)STATE_TYPE.inuse1) {
				slot = 1;
				if (skills [i].skill.GetType ().BaseType == typeof(IntervalSkill)) {
					this.Distribute_Interval (i, slot);
				} else if (skills [i].skill.GetType ().BaseType == typeof(PassiveSkill)) {
					this.Distribute_Passive (i);
				} else {
					Debug.LogError ("技能分发错误");
				}
			}
			if (TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [skills [i].id] == (int)STATE_TYPE.inuse2) {
				slot = 2;
				if (skills [i].skill.GetType ().BaseType == typeof(IntervalSkill)) {
					this.Distribute_Interval (i, slot);
				} else if (skills [i].skill.GetType ().BaseType == typeof(PassiveSkill)) {
					this.Distribute_Passive (i);
				} else {
					Debug.LogError ("技能分发错误");
				}
			}
		}
		// Grows by the knife count on every call and resets only in Init.
		count += knifeManager.knifeList.Count;

		knifeManager.knifeList.Reverse ();
	}



	/// <summary>
	/// Which record is used depends on slot and skills.Length. With two skills, slot 1 uses
	/// skills[0] and slot 2 uses skills[1]; with one skill, both slots use skills[0]. Slot 1 tags
	/// knives from the front of the reversed list and slot 2 from the back. Each AddSkill receives
	/// its own clone through the skill getter.
	/// </summary>
	private void Distribute_Interval(int index,int slot ){
		int length = knifeManager.knifeList.Count;

		int next = skills [index].next;
		int interval = next - count;
		if (slot == 1 && skills.Length == 2) {
			
			// Id 5 tags two knives only when more than two exist, and id 6 tags three only when
			// more than three exist. Otherwise the chain falls through to a single knife, so id 5
			// with exactly two knives tags one.
			if (skills [0].skill.id == 5 && knifeManager.knifeList.Count > 2) {
				for (int i = 0; i < 2; i++) {
					knifeManager.knifeList [i].AddSkill (skills [0].skill);
				}
			} else if (skills [0].skill.id == 6 &&knifeManager.knifeList.Count > 3) {
				for (int i = 0; i < 3; i++) {
					knifeManager.knifeList [i].AddSkill (skills [0].skill);
				}
			} else if(skills[0].skill.id > 0) {
				knifeManager.knifeList [0].AddSkill (skills [0].skill);
			}
           
		} 
		else if (slot == 2 && skills.Length == 2) {
			
			if (skills [1].skill.id == 5 &&knifeManager.knifeList.Count > 2) {
				knifeManager.knifeList [knifeManager.knifeList.Count - 1].AddSkill (skills [1].skill);
				knifeManager.knifeList [knifeManager.knifeList.Count - 2].AddSkill (skills [1].skill);
			}else if(skills [1].skill.id == 6 &&knifeManager.knifeList.Count > 3){
				knifeManager.knifeList [knifeManager.knifeList.Count - 1].AddSkill (skills [1].skill);
				knifeManager.knifeList [knifeManager.knifeList.Count - 2].AddSkill (skills [1].skill);
				// Example: with four knives, slot 2 skill 6 tags indices 3, 2 and 1.
				knifeManager.knifeList [knifeManager.knifeList.Count - 3].AddSkill (skills [1].skill);
			}else if(skills[1].skill.id > 0){
				knifeManager.knifeList [knifeManager.knifeList.Count - 1].AddSkill (skills [1].skill);
			}

		} else {
			Debug.LogError ("don^t have skill 2");
		}

		if (slot == 1 && skills.Length == 1) {

			if (skills [0].skill.id == 5 &&knifeManager.knifeList.Count > 2) {
				for (int i = 0; i < 2; i++) {
					knifeManager.knifeList [i].AddSkill (skills [0].skill);
				}
			} else if (skills [0].skill.id == 6 &&knifeManager.knifeList.Count > 3) {
				for (int i = 0; i < 3; i++) {
					knifeManager.knifeList [i].AddSkill (skills [0].skill);
				}
			} else if(skills[0].skill.id > 0) {
				knifeManager.knifeList [0].AddSkill (skills [0].skill);
			}

		} 
		else if (slot == 2 && skills.Length == 1) {

			if (skills [0].skill.id == 5 &&knifeManager.knifeList.Count > 2) {
				knifeManager.knifeList [knifeManager.knifeList.Count - 1].AddSkill (skills [0].skill);
				knifeManager.knifeList [knifeManager.knifeList.Count - 2].AddSkill (skills [0].skill);
			}else if(skills [0].skill.id == 6 &&knifeManager.knifeList.Count > 3){
				knifeManager.knifeList [knifeManager.knifeList.Count - 1].AddSkill (skills [0].skill);
				knifeManager.knifeList [knifeManager.knifeList.Count - 2].AddSkill (skills [0].skill);
				knifeManager.knifeList [knifeManager.knifeList.Count - 3].AddSkill (skills [0].skill);
			}else if(skills[0].skill.id > 0){
				knifeManager.knifeList [knifeManager.knifeList.Count - 1].AddSkill (skills [0].skill);
			}

		} else {
			Debug.LogError ("don^t have skill 1");
		}

	}

	/// <summary>
	/// Any record in inuse1 is demoted to own before skillId takes that state. A skill moved here
	/// from inuse2 leaves the second slot empty. The save, the rebuild through SkillManager.Init
	/// and the icon event all follow.
	/// </summary>
	public void SetFristSkill(int skillId)
	{
		for (int i = 0; i < skills.Length; ++i) {
			if (TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [skills [i].id] == (int)STATE_TYPE.inuse1) {
				TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [skills [i].id] = (int)STATE_TYPE.own;
			}
		}
		TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState [skillId] = (int)STATE_TYPE.inuse1;
		TSingleton<Global>.Singleton.m_SaveManager.SaveData ();
		TSingleton<Global> .Singleton.m_GameManager.skillManager.Init ();
		EventManager.TriggerEvent (EVENT_TYPE.OnChangeSkillIcion, null);
	}

	private void Distribute_Passive(int index){
		for (int i = 0; i < knifeManager.knifeList.Count; i++) {
			// Every knife receives the passive skill, each through a separate getter call.
			knifeManager.knifeList [i].AddSkill (skills [index].skill);
		}
	}



	private void CalStart(int index){
		// The integer Range excludes its upper bound, so the start is 0 to intervalLength − 1. An
		// interval of 0 gives 0.
		skills [index].start = UnityEngine.Random.Range (0, ((IntervalSkill)skills [index].skill).intervalLength);
		skills [index].last = skills [index].start;
		skills [index].next = skills [index].start;
	}

	private void CalNext(int index){
		skills [index].last = skills [index].next;
		// The integer Range(-1, 1) yields −1 or 0. With last 10 and interval 5, next becomes 14 or
		// 15.
		skills [index].next = skills [index].last + ((IntervalSkill)skills [index].skill).intervalLength + UnityEngine.Random.Range(-1,1);
	}



	private int GetSkillIndex(string name){
		for (int i = 0; i < skills.Length; i++) {
			if (skills [i].name == name) {
				return i;
			}
		}
		// Returned when no record's name matches.
		return -1;
	}

	/// <summary>
	/// Returns the live array, not a copy. It is null before Init.
	/// </summary>
	public SkillDataRuntime[] GetSkills(){
		return this.skills;
	}

}
