/*
 * A Skill whose OnReady always returns true, leaving default readying intact.
 */
using UnityEngine;
public class IntervalSkill : Skill
{   
    public int intervalLength = 8;
    public int combinLength = 16;
    public override bool OnReady()
    {
        return true;
    }
}
