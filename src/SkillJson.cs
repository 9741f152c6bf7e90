/*
 * Serializable skill data held as one array per field. Nothing here checks that the arrays have
 * matching lengths.
 */
using System;
using System.Runtime.CompilerServices;

[Serializable]
internal class SkillJson
{
	public int[] no;
	public int[] ID;
	public string[] name;
	public string[] desc;
	public int[] type;
	public float[] weight;
	public int[] level;
	public float[] value1;
	public float[] value2;
	public float[] value3;
	public string[] leveldesc;
}
