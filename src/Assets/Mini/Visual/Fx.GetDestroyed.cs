/*
 * Plays destruction feedback for a Destroyable, optionally on another transform whose tag picks
 * the FxData set. Debris follows, then a distorted impact when the player is killed by an Enemy or
 * Boss, then the object's extra sound and particle.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public partial class Fx
{
    public static void GetDestroyed(Destroyable destroyable, ISizable sizable, string damagerTag, bool showMiniParticle = true, Transform targetTransform = null)
    {
        Transform tr = targetTransform != null ? targetTransform : destroyable.transform;
        int size = sizable != null ? sizable.Size : 1;
        FxDataStru fxDatas = FxData.Destroyed(tr.tag);

        // A size of -1 passes an empty name suffix; other sizes pass their string form.
        fxDatas.PlayAllFx(tr, size == -1 ? "" : size.Str(), null, size, default, !destroyable.MuteDefaultDestroyed, !destroyable.HideDefaultDestroyed);

        if(showMiniParticle)
        {
            // Debris count is size times 3 or 4, since the int maximum of Random.Range is
            // exclusive, plus the extra amount. Enemy-tagged transforms use a one-step-larger
            // debris size.
            MiniParticleDebris(tr, (size * Random.Range(3, 5)) + destroyable.ExtraMiniParticleAmount, size + (tr.tag == "Enemy" ? 1 : 0));
        }

        if(damagerTag != null && tr.GetComponent<Player>())
        {
            if (damagerTag == "Enemy" || damagerTag == "Boss")
            {
                Sounds.Play(Sfx.ImpactDissorted);
            }
        }

        if (destroyable.ExtraDestroyedSfx != "")
        {
            Sounds.Play(destroyable.ExtraDestroyedSfx);
        }
        if (destroyable.ExtraDestroyedParticle != "")
        {
            ParticleMaster.Play(destroyable.ExtraDestroyedParticle, destroyable.transform.position);
        }  
    }
}
