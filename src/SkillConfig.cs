/*
 * Serializable per-skill settings. levelDesc and param1 are read at index level − 1, and param1
 * gives the interval length.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[Serializable]
public class SkillConfig
{
	public int id;
	public string name;
	public string image;
	public string desc;
	public float luckyWeight;
	public List<float> param1 = new List<float>();
	public List<float> param2 = new List<float>();
	public List<float> param3 = new List<float>();
	public List<string> levelDesc = new List<string>();
}
