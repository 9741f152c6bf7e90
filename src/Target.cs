/*
 * Target settings; sprite reads the SpriteRenderer on every access.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
	public bool b3D;
	public Material material_3D;
	public GameObject particle_2D;

	public Sprite sprite
	{
		get
		{
			return GetComponent<SpriteRenderer>().sprite;
		}
	}
}
