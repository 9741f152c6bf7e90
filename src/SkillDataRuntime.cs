/*
 * Per-game schedule record for one equipped skill. Each read of skill returns mskill.Clone().
 */
using UnityEngine;

public class SkillDataRuntime
{
	public string name = null;
	public int id = 0;
	public int start = 0;
	public int last = 0;
	public int next = 0;
	public int correct = 0;
	private Skill mskill = null;

	public Skill skill {
		get {
			return (Skill)this.mskill.Clone ();
		}
		set {
			this.mskill = value;
		}
	}
}
