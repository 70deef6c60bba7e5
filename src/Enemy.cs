/*
 * Drives an enemy through three states set by trigger zones. Entering "AcquiryRange" makes it
 * chase, entering "ShootingRange" makes it fire, and leaving each zone steps it back one state.
 * Update applies the state every frame: in Acquired it faces the ship and moves forward at Speed,
 * and in Shooting it faces the ship, holds still as kinematic, and keeps CanShoot true for its
 * EnemyCannon. Discovered plays a halo and hides the mesh after ten seconds.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public GameObject EnemyMesh;
    public Animator DetectionOutline;

    public State state;

    public GameObject Ship;

    public EnemyCannon Cannon;
    public bool CanShoot;

    public Rigidbody rigidbody;
    public float Speed = 0.2f;

    void Start()
    {
        state = State.Idle;
    }

    public void Discovered()
    {
        Invoke("Hide", 10);
        DetectionOutline.SetTrigger("Halo");
    }

    void Hide()
    {
        EnemyMesh.SetActive(false);
    }

    void OnTriggerEnter(Collider Col)
    {
        Debug.LogFormat("{0} entered trigger. tag: {1}", name, Col.gameObject.tag);
        if (Col.gameObject.tag == "AcquiryRange")
        {
            state = State.Acquired;
        }
        else if (Col.gameObject.tag == "ShootingRange")
        {
            state = State.Shooting;
            CanShoot = true;
            // The cannon's Action fires only while this enemy's CanShoot is true, and Update keeps
            // it true for as long as the state is Shooting.
            Cannon.Invoke("Action", 0.5f);
        }
    }

    void OnTriggerExit(Collider Col)
    {
        Debug.LogFormat("{0} exited trigger. tag: {1}", name, Col.gameObject.tag);

        if (Col.gameObject.tag == "ShootingRange")
        {
            state = State.Acquired;
        }
        else if (Col.gameObject.tag == "AcquiryRange")
        {
            state = State.Idle;
            // Zeroing the velocity stops the enemy from drifting on after the chase ends.
            rigidbody.velocity = Vector3.zero;
        }
    }

    void Update()
    {

        if (state == State.Shooting)
        {
            CanShoot = true;
            transform.LookAt(Ship.transform.position);

            // Making the body kinematic takes it out of physics, so it stands still while firing.
            rigidbody.isKinematic = true;
        }

        else if (state == State.Acquired)
        {
            transform.LookAt(Ship.transform.position);
            rigidbody.velocity = transform.forward * Speed;
            CanShoot = false;
            rigidbody.isKinematic = false;
        }

        else
        {
            CanShoot = false;
            rigidbody.isKinematic = false;
        }
    }
}
