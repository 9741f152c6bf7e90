/*
 * Serializable table holding one integer array per field.
 */
using System;

[Serializable]
public class SpinConfig
{
	public int[] id;
	public int[] type;
	public int[] quantity;
	public int[] first_weight;
	public int[] second_weight;
}
