/*
 * Mirrors the player bullet with some changes. The push uses Speed, the timeout is twenty seconds,
 * particles start at launch, and only objects tagged "Ship" set off the explosion. The object it
 * hits is left untouched, and the bullet hides three seconds after impact.
 */
using UnityEngine;

public class EnemyBulletController : MonoBehaviour
{
    public Rigidbody rigidbody;

    public GameObject Explosion;
    public ParticleSystem particles;

    public GameObject ExplosionEffect;
    public GameObject Exploder;

    public float Speed = 500f;
    public void ShootBullet(Vector3 StartPos, float y, Quaternion CannonRotation)
    {

        gameObject.SetActive(true);

        StartPos.y = y;
        transform.position = StartPos;

        transform.rotation = CannonRotation;
        rigidbody.isKinematic = false;

        rigidbody.AddForce(transform.up * Speed);
        // A bullet that hits nothing is hidden after twenty seconds, which frees it for the
        // cannon's pool.
        Invoke("BulletTimeOut", 20);

        particles.Play();
    }

    void BulletTimeOut()
    {
        rigidbody.isKinematic = true;
        gameObject.SetActive(false);
    }

    void OnCollisionEnter(Collision Col)
    {
        if (Col.gameObject.tag == "Ship")
        {
           
                // Cancelling the timeout keeps it from hiding the bullet before DeactivateBullet
                // has cleaned up the explosion.
                CancelInvoke("BulletTimeOut");
                rigidbody.isKinematic = true;
                Explosion.SetActive(true);

                Exploder = Instantiate(ExplosionEffect, transform.position, Quaternion.identity);
                Exploder.transform.parent = Explosion.transform;

                Invoke("DeactivateBullet", 3);

                particles.Stop();
            }
        }

    void DeactivateBullet()
    {
        Destroy(Exploder);
        Explosion.SetActive(false);
        gameObject.SetActive(false);
    }
}
