/*
 * Gives bullets their impact and firing feedback. BulletDestroyed picks a hit particle by owner
 * and bullet kind, and plays a blocked sound when a BulletBlocker asks for it or the collider is
 * tagged BulletBlocker. BulletFire replays emitter particles and cannon recoil, then plays either
 * a size-based enemy bullet sound or the layered player gun sounds.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;

public partial class Fx
{
    public static void BulletDestroyed(Bullet bullet, Collider2D collider = null, BulletBlocker bulletBlocker = null)
    {
        // Player bullets try supershot, then primordial, then the plain hit. Other bullets use the
        // death hit if one-shot, otherwise the BulletHit name with the bullet size appended.
        ParticleMaster.Play(bullet.IsPlayerBullet ? bullet.IsSupershot ? Particles.PlayerBulletSuperHit.Str() : bullet.IsPrimordial ? Particles.PlayerBulletPrimordialHit.Str()
                        : Particles.PlayerBulletHit.Str() : bullet.IsOneShot ? Particles.BulletHitDeath.Str() : Particles.BulletHit.Str() + bullet.Size, bullet.transform.position);
        if(bulletBlocker != null)
        {
            if(bulletBlocker.PlaySound)
            {
                Sounds.Play3D(Sfx.BulletBlocked, bullet.transform);
            }
        }
        else if(collider != null && collider.CompareTag("BulletBlocker"))
        {
            Sounds.Play3D(Sfx.BulletBlocked, bullet.transform);
        }
    }

    public static void BulletFire(BulletEmitter e, Bullet bullet)
    {
        if (e.Particles != null)
        {
            e.Particles.Play();
        }

        if (e.Cannon != null)
        {
            e.Cannon.transform.localPosition = e.CannonLocalOrigin;
            e.Cannon.transform.localScale = e.CannonScaleOrigin;
            // Position and scale are reset first so the From() recoil tweens always restart from
            // the same origin.
            e.CannonTweenMove.From().Restart();
            e.CannonTweenScale.From().Restart();
        }

        if (e.transform.parent.name.Contains("Bouncer"))
        {
            // The ratio falls as bullets grow; for example, size 3 gives 2.6 - 1 = 1.6.
            float ratio = 2.6f - (e.LoadedBullet.Size / 3);
            Sounds.Play3D(Sfx.BulletBouncer, e.transform, 1, ratio);
            Sounds.Play3D(Sfx.BulletBouncerBis, e.transform, ratio);
        }

        // Enemy and boss emitters return here, so the player gun sounds below only play for other
        // emitters.
        if (e.transform.CompareTag("Enemy") || e.transform.CompareTag("Boss") || e.transform.CompareTag("CrystalEmptyBoss"))
        {
            Sounds.Play3D(Sfx.Bullet.ToString() + e.LoadedBullet.Size, e.transform);
            return;
        }
        if(bullet.IsPrimordial)
        {
            Sounds.Play3D(Sfx.PlayerGunPrimordial, e.transform);
            ParticleMaster.Play(Particles.PlayerBulletPrimordialFire, e.transform.position);
        }

        if(bullet.IsSupershot)
        {
            Sounds.Play3D(Sfx.PlayerGunSupershot, e.transform);
        }

        Sounds.Play3D(Sfx.PlayerGunA, e.transform);
        Sounds.Play3D(Sfx.PlayerGunB, e.transform);
    }
}
