/*
 * Pushes every collider tagged "CanDestroy" within Radius away from this point on each frame while
 * active. It first adds a Rigidbody to any that lacks one, so that static pieces start to move.
 */
using UnityEngine;

public class PhysicalExplosion : MonoBehaviour
{
    public float Radius;
    public float Force;
    void Update()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, Radius);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].CompareTag("CanDestroy"))
            {
                if (!colliders[i].GetComponent<Rigidbody>())
                {
                    colliders[i].gameObject.AddComponent<Rigidbody>();
                }
                // The force is applied again on every frame and falls off to zero at Radius.
                colliders[i].GetComponent<Rigidbody>().AddExplosionForce(Force, transform.position, Radius);
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, Radius);
    }
}
