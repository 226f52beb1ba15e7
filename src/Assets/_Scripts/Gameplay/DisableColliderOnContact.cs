/*
 * Turns off a circle collider a set delay after something collides with it. It turns the collider
 * back on once the player is farther away than reactivationDistance.
 */
using UnityEngine;

public class DisableColliderOnContact : MonoBehaviour
{
    [SerializeField] private float reactivationDistance;
    [SerializeField] private float delayBeforeDeactivation;

    private CircleCollider2D coll;
    private float timer;
    private bool justGotTouched;

    private void Awake()
    {
        // Squared once so Update can compare it with sqrMagnitude without a square root.
        reactivationDistance *= reactivationDistance;
        // Update runs only while a contact is being handled.
        enabled = false;
        coll = GetComponent<CircleCollider2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        justGotTouched = true;
        enabled = true;
    }

    private void Update()
    {
        if (justGotTouched)
        {
            timer += Time.deltaTime;
            if (timer >= delayBeforeDeactivation)
            {
                timer = 0;
                justGotTouched = false;
                coll.enabled = false;
            }
        }
        else if ((transform.position - Player.Position).sqrMagnitude > reactivationDistance)
        {
            enabled = false;
            coll.enabled = true;
        }
    }
}
