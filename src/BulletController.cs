/*
 * Drives a player projectile. ShootBullet places it at the cannon position with the height
 * replaced by y, aligns it to the cannon rotation and pushes it along its local up axis with a
 * fixed force. A four-second timer then hides it, unless it first hits an object tagged "Enemy".
 * On such a hit it freezes, spawns an explosion effect, has the target's DestroyOnShot remove it,
 * and hides itself three seconds later.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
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

        rigidbody.AddForce(transform.up * 1000);
        Invoke("BulletTimeOut", 4);
    }

    void BulletTimeOut()
    {
        rigidbody.isKinematic = true;
        gameObject.SetActive(false);
    }

    void OnCollisionEnter(Collision Col)
    {
        Debug.LogFormat("BulletController collision enter. other object: {0}, tag: {1}", Col.gameObject.name, Col.gameObject.tag);
        if (Col.gameObject.tag == "Enemy")
        {

            // Cancelling the timeout keeps BulletTimeOut from hiding the bullet while the
            // explosion is still showing.
            CancelInvoke("BulletTimeOut");
            rigidbody.isKinematic = true;
            Explosion.SetActive(true);

            // Exploder keeps the spawned effect so that DeactivateBullet can destroy it after the
            // three-second delay.
            Exploder = Instantiate(ExplosionEffect, transform.position, Quaternion.identity);
            Exploder.transform.parent = Explosion.transform;

            Invoke("DeactivateBullet", 3);

            Col.gameObject.GetComponent<DestroyOnShot>().DestroyThis();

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
