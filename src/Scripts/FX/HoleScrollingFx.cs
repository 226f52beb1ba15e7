/*
 * Scrolls a tilemap hole shader's UV offset each frame by the player's velocity, scaled by a map
 * setting, so the texture moves with the player.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class HoleScrollingFx : MonoBehaviour {

    Material holeMat;
    Vector2 uvOffset;

    void Awake() {
        holeMat = GetComponent<TilemapRenderer>().material;
        uvOffset = Vector2.zero;
    }

    void Update() {
        uvOffset += Player.Instance.Movable.Velocity * FxData.Map.HoleFxVelocity ;
        holeMat.SetVector("_UVOffset", uvOffset); 
    }

}
