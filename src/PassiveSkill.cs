/*
 * Serializable subclass of Skill that adds no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class PassiveSkill : Skill
{

}
