/*
 * Destroys its own GameObject on Awake unless the build is the demo version.
 */
using UnityEngine;

public class DemoContent : MonoBehaviour
{
	private void Awake()
	{
		if (!GameManager.BuildSettings.IsDemoVersion)
		{
			Destroy(gameObject);
		}
	}
}
