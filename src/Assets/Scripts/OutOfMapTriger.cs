/*
 * Returns the player to a set checkpoint after a collider enters this trigger. The collider is
 * disabled until the respawn, and the screen fades to white before the player is frozen. After
 * 1.25 s of unscaled time, the player is moved to the checkpoint while the white fades out, and
 * control returns 1.25 s later.
 */
using DG.Tweening;
using UnityEngine;

public class OutOfMapTriger : MonoBehaviour
{
    [SerializeField]
    Checkpoint checkpoint;
    Collider2D collTrigger;
    private void Awake()
    {
        collTrigger = GetComponent<Collider2D>();
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        collTrigger.enabled = false;
        Sounds.Play(Sfx.NpcTreeWakeUp,0.65f,0.58f);
        Fx.ScreenWhite(1, 2, Ease.Linear).OnComplete(Wait);
    }
    private void Wait()
    {
        Player.Instance.SetActive(false);
        DOVirtual.DelayedCall(1.25f, Respawn).SetUpdate(true);
    }
    private void Respawn()
    {
        DOVirtual.DelayedCall(1.25f, () =>
        {
            Player.Instance.SetActive(true);
        }).SetUpdate(true);
        Fx.ScreenWhite(0, 1.25f, Ease.Linear);

        Player.Instance.SetPos(checkpoint.transform.position, Vector2.up, true);
        collTrigger.enabled = true;
    }
}
