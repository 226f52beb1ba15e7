/*
 * Entering this 2D trigger makes the first overworld checkpoint current, unless it already is.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class TriggerCheckpointOverworld : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (PlayerState.CurrCheckpoint != GameManager.OverworldCheckpoint0)
		{
			PlayerState.SetCurrentCheckpoint(GameManager.OverworldCheckpoint0);
		}
	}
}
