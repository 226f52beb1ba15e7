/*
 * Anything entering this trigger destroys every active bullet that is not a player bullet.
 */
using UnityEngine;

public class ClearBulletOnCollision : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision) => EmissionPools.ExploseAIBullet();
}
