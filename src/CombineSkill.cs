/*
 * Skill subtype exposing combine_id, an id array writable only by itself or subclasses.
 */
using UnityEngine;

public class CombineSkill : Skill{
    public int[] combine_id { get; protected set; }

    public CombineSkill() { }

    public static CombineSkill CreateCombineSkill(int[] ids)
    {
        return null;
    }
}
