/*
 * Drives a torch's lit state. Activate plays the ignition particles and a 3D sound at the torch,
 * then calls UpdateView, which shows or hides the fire particles and switches the looping sound on
 * or off.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    #region Local variables
    private ParticleSystem particleActivated;
    private ParticleSystem particleFire;
    private SoundLoopPlayer soundLoop;
    #endregion

    private void Awake()
    {
        soundLoop = GetComponent<SoundLoopPlayer>();

        particleActivated = gameObject.GetComponentNamed<ParticleSystem>("ParticleActivated");
        particleFire = gameObject.GetComponentNamed<ParticleSystem>("ParticleFire");
    }

    public void Activate()
    {
        particleActivated.Play();
        Sounds.Play3D(Sfx.TorchInflame, transform);

        UpdateView(true);
    }

    public void UpdateView(bool activated)
    {
        particleFire.gameObject.SetActive(activated);

        // The loop sound component is optional; torches without one skip this step.
        if (soundLoop != null)
        {
            soundLoop.SetActive(activated);
        }

        particleFire.SetPlay(activated);
    }
}
