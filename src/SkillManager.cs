/*
 * Turns saved slot states into the equipped skill ids and passes them to its SkillDistribute. It
 * also builds skill objects by id. Init must run before Distribute so the distributor has its
 * records.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager
{
	public SkillDistribute skillDistribute = new SkillDistribute();

    /// <summary>
    /// Display names keyed by skill ids 1 to 12.
    /// </summary>
    public static Dictionary<int, string> SkillNameFromId = new Dictionary<int, string>
        {
            {1,"火焰刀" },
            {2,"冰冻刀" },
            {3,"暗影刀" },
            {4,"缩小化" },
            {5,"穿刺"  },
            {6,"三方向"},
            {7,"巨大化" },
            {8,"魔法刀" },
            {9,"玻璃刀" },
            {10,"星星刀" },
			{ 11,"得分" },
			{ 12, "金币"}
        };
    public List<int> skillList = new List<int>();
	public void Init()
	{
		skillList.Clear ();
		// If two skills share a slot state, the one enumerated last wins.
		int firstSlotSkill = 0, secondSlotSkill = 0;
		foreach (var kv in TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState) {
			if (kv.Value == (int)STATE_TYPE.inuse1) {
				firstSlotSkill = kv.Key;
			} else if (kv.Value == (int)STATE_TYPE.inuse2) {
				secondSlotSkill = kv.Key;
			}
		} 
		// Zero means an empty slot. Adding the first slot before the second gives the order that
		// SkillDistribute.Init expects.
		if (firstSlotSkill !=0) {
			skillList.Add (firstSlotSkill);
		}
		if (secondSlotSkill !=0) {
			skillList.Add (secondSlotSkill);
		}

		skillDistribute.Init (skillList.ToArray());
	}

	public void Distribute(){
		skillDistribute.Distribute ();
	}

	/// <summary>
	/// Ids 1 to 10 build interval skills and set their interval. Ids 11 and 12 return without one.
	/// Id 0 or any other value returns null.
	/// </summary>
	public static Skill CreateSkill(int skillID){
		IntervalSkill skill = null;
		switch (skillID) {
		case 0:break;
		case 1:
			skill = new Skill_Fire ();
			break;
		case 2:
			skill = new Skill_Ice ();
			break;
		case 3:
			skill = new Skill_Shadow ();
			break;
		case 4:
			skill = new Skill_Small ();
			break;
		case 5:
			skill = new Skill_Double ();
			break;
		case 6:
			skill = new Skill_Triple ();
			break;
		case 7:
			skill = new Skill_Giant ();
			break;
		case 8:
			skill = new Skill_Magic ();
			break;
		case 9:
			skill = new Skill_Disappear ();
			break;
		case 10:
			skill = new Skill_Star ();
			break;
		case 11:
			return new Skill_Score ();
		case 12:
			return new Skill_Gold ();
		}
		if (skill != null) {
			skill.intervalLength = SkillManager.GetInterval (skillID);
		}
		return skill;
	}

	private static int GetInterval(int skillId){
		// Level 0 gives index −1 and an interval of 0. Level 2 reads param1[1] truncated to an
		// int, so 7.9 becomes 7.
		var levelIndex = TSingleton<Global>.Singleton.m_SaveManager.playerData.skillLevel [skillId] - 1;
		if (levelIndex == -1) {
			return 0;
		}
		return (int)TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs [skillId].param1[levelIndex];
	}

	public void ChangeFirstSkill(int skillId)
	{
		skillDistribute.SetFristSkill (skillId);
	}
}
