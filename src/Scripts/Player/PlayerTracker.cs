/*
 * Each update, moves this object to the player's position plus a fixed offset and, if enabled,
 * copies the player's rotation.
 */
using UnityEngine;

public class PlayerTracker : MiniBehaviour
{
	#region properties (inspector)

	[SerializeField] Vector3 offset;
	[SerializeField] bool trackRotation;

	#endregion

	#region Mono

	protected override void MiniUpdate()
	{
		// Skips the update while no player exists.
		if (Player.Instance == null) return;

		if (trackRotation)
			transform.eulerAngles = Player.Instance.transform.eulerAngles;

		transform.position = Player.Position + offset;
	}

	#endregion
}
