/*
 * Turns the transform every frame by rotateVector degrees per second, about either its own axes or
 * the world axes.
 */
using UnityEngine;

namespace EpicToonFX
{
public class ETFXRotation : MonoBehaviour
{
	public enum spaceEnum
	{
		Local,
		World
	}
	public spaceEnum rotateSpace;
	[Header("Rotate axises by degrees per second")]
	public Vector3 rotateVector = Vector3.zero;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
        if (rotateSpace == spaceEnum.Local)
        {
            // Scaling by deltaTime keeps the rate steady across frame rates, so (0, 90, 0) gives a
            // quarter turn each second.
            transform.Rotate(rotateVector * Time.deltaTime);
        }
        if (rotateSpace == spaceEnum.World)
		{
            transform.Rotate(rotateVector * Time.deltaTime, Space.World);
        }

	}
}
}
