/*
 * Plays the collapse of the final dungeon once, after the final boss has been beaten. Entering the
 * trigger sets the Dungeon5Destroyed flag, stops the earthquake effect and the music, and sends
 * the camera to the boss door. When the camera arrives, DestroyDoor starts the particles, the
 * sound, the timed shakes and the sinking and fading tweens. When the camera travel ends,
 * GoBackToTown hides the player, fades the screen to black and then restores the player.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Dungeon5Destruction : MiniBehaviour
{
   [SerializeField] private GameObject BossDoorFinal;
   [SerializeField] private GameObject FinalBridge;
   [SerializeField] TransitionDungeonOutside dungeon5Transition;
   [SerializeField] private ParticleSystem particleDestruction;

   private void OnTriggerEnter2D(Collider2D collision)
   {
      if (WorldState.Get("FinalBossBeaten") && !WorldState.Get("Dungeon5Destroyed"))
      {
         // The flag is set first, so a second trigger entry during the sequence fails the check
         // above and cannot restart it.
         WorldState.Set("Dungeon5Destroyed", true);
         Fx.Dungeon5EarthQuakeStop();
         dungeon5Transition.UpdateView();
         Music.Stop();
         CameraManager.Instance.Traveling(BossDoorFinal.transform.position, FxData.Traveling.FinalBossDoorDestruction, DestroyDoor, -1, false, GoBackToTown);
      }
   }

   private void DestroyDoor()
   {
      // Both objects' child renderers are gathered up front, so the completion callback can fade
      // every one of them together.
      var sprites = new List<SpriteRenderer>();
         sprites.AddRange(BossDoorFinal.GetComponentsInChildren<SpriteRenderer>());
         sprites.AddRange(FinalBridge.GetComponentsInChildren<SpriteRenderer>());
         
         var duration = 16f;

         particleDestruction.Play();
         Sounds.Play(Sfx.Dungeon5Destruction);
         DOVirtual.DelayedCall(4.5f, () => CameraFx.ShakeAngle(0.7f, 1));
         DOVirtual.DelayedCall(7, () => CameraFx.ShakeAngle(0.5f, 2f));
         DOVirtual.DelayedCall(8.4f, () => CameraFx.ShakeAngle(1f, 4f));
         DOVirtual.DelayedCall(11.8f, () => CameraFx.ShakeAngle(1f, 4f));
         DOVirtual.DelayedCall(14.1f, () => CameraFx.ShakeAngle(1.5f, 6f));
         CameraFx.ShakePosIn(5f, 0.2f, 30, 8).OnComplete(() =>
         {
            CameraFx.ShakePos(25f, 0.2f);
            FinalBridge.transform.DOScale(0.75f, duration);
            // SetRelative turns this into a drop of 1.28 from the current local Y, rather than a
            // move to Y = -1.28.
            FinalBridge.transform.DOLocalMoveY(-1.28f, duration).SetRelative();
            BossDoorFinal.transform.DOScale(0.75f, duration);
            BossDoorFinal.transform.DOLocalMoveY(-1.28f, duration).SetRelative();
            foreach (SpriteRenderer sprite in sprites)
            {
               // SetUpdate(true) makes the fades run on unscaled time, so they keep going even if
               // the time scale is zero.
               sprite.DOFade(0, duration).SetUpdate(true);
            }
         });
   }
   
   private void GoBackToTown()
   {
      Player.Instance.SetActive(false);
      Fx.ScreenBlack(1, 2, Ease.Linear).OnComplete(() =>
      {
         Player.Instance.Restore();
      });
   }
}
