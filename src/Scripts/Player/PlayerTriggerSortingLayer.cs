/*
 * Entering this trigger moves the player to the ShipsTop sorting layer, and leaving it moves them
 * back to Ships; the colliding object is not checked.
 */
using UnityEngine;

public class PlayerTriggerSortingLayer : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D collision) {
        Player.Instance.SetSortingLayer(SRSortingLayers.ShipsTop);
    }

    private void OnTriggerExit2D(Collider2D collision) {
        Player.Instance.SetSortingLayer(SRSortingLayers.Ships);
    }
}
