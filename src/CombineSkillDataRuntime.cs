/*
 * Holds an interval, a next value and a skill whose getter returns Clone of the stored skill, or
 * null when none is set.
 */
using UnityEngine;

public class CombineSkillDataRuntime
{
    public int interval;
    public int next;
    private Skill mskill;
    public Skill skill { 
        get {
            if (mskill == null) return null;
            return (Skill)this.mskill.Clone();
        } 
        set
        {
            mskill = value;
        }
    }
}
