/*
 * Runs the ship's sonar. ButtonA calls Activate, which does nothing during an eight-second
 * cooldown. Otherwise it fires the Nova and SonarLight animations, plays the sound, restarts the
 * particles at once, and turns on SonarDetect from two seconds to seven seconds after the ping.
 */
using UnityEngine;

public class SonarControl : MonoBehaviour
{
    public bool CanUseSonar = true;
    public Animator Sonar;
    public ParticleSystem particles;
    public AudioSource SonarExplosion;

    public GameObject SonarDetect;

    public Animator LightCone;

    public void RecieveInput(Inp newInput)
    {
        if (newInput.ButtonA)
        {
            Activate();

        }
    }

    public void Activate()
    {
        if (CanUseSonar)
        {
            Sonar.SetTrigger("Nova");
            LightCone.SetTrigger("SonarLight");
            Invoke("ActivateParticles", 0.005f);
            SonarExplosion.Play();
            Invoke("PlaySonarDetection", 2);
            CanUseSonar = false;
            Invoke("EndCooldown", 8);
        }
    }

    void EndCooldown()
    {
        CanUseSonar = true;
    }

    void PlaySonarDetection()
    {
        SonarDetect.SetActive(true);
        Invoke("StopSonarDetection", 5);

    }

    void StopSonarDetection()
    {
        SonarDetect.SetActive(false);
    }

    void ActivateParticles()
    {
        // Clearing the particles and resetting the time restarts the effect from the beginning,
        // even if an earlier ping is still playing.
        particles.Clear();
        particles.time = 0;
        particles.Play();
    }

    void OnTriggerEnter(Collider Col)
    {
        // GetComponent's result is used directly, so every collider entering this trigger must
        // carry an Enemy.
        Col.GetComponent<Enemy>().Discovered();
    }
}
