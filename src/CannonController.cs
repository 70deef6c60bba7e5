/*
 * Runs the player cannon. Awake moves every object tagged "Bullet" into a pool and deactivates it.
 * RecieveInput fires when ButtonA is set and otherwise turns the cannon about its local Z axis.
 * Each shot takes a pooled bullet, hands it the cannon position and rotation through
 * BulletController.ShootBullet, and then blocks further shots for half a second through CanShoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonController : MonoBehaviour
{
    public GameObject BulletPrefab;
    public List<GameObject> AllBullets = new List<GameObject>();
    public Vector3 TargetPos;
    public bool CanShoot = true;
    public float bulletY;
    public float RotateThreshhold = 1;

    private void Awake()
    {
        GameObject[] Bullets = GameObject.FindGameObjectsWithTag("Bullet");

        foreach (GameObject B in Bullets)
        {
            AllBullets.Add(B);
            B.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses the first inactive bullet and activates it. If every bullet is in flight, it
    /// instantiates a new one and adds it, so the pool grows by one.
    /// </summary>
    GameObject PickObjectFromPool(GameObject BulletPrefab, List<GameObject> AllBullets)
    {
        for (int i = 0; i < AllBullets.Count; i++)
        {
            if (!AllBullets[i].activeSelf)
            {
                AllBullets[i].SetActive(true);
                return AllBullets[i];
            }
        }

        GameObject MyBullet = Instantiate(BulletPrefab, transform.position, transform.rotation);
        AllBullets.Add(MyBullet);
        return MyBullet;
    }

   public void Action()
        {


        StartCoroutine(Shoot());
    }


    //Shoots a bullet
    IEnumerator Shoot()
    {
        // When CanShoot is false, the coroutine ends at once and the shot is dropped, not queued.
        if (CanShoot)
        {
            CanShoot = false;
            GameObject NewBullet = PickObjectFromPool(BulletPrefab, AllBullets);
            NewBullet.GetComponent<BulletController>().ShootBullet(transform.position, bulletY, transform.rotation);
            yield return new WaitForSeconds(0.5f);
            CanShoot = true;
        }
    }

    //Recieves the input from some script and shoots or rotates 
    public void RecieveInput(Inp newInput)
    {
        if (newInput.ButtonA)
        {
            StartCoroutine(Shoot());
        }

        else
        {
            Vector3 currentRot = transform.localEulerAngles;
            // With RotateThreshhold 1 and Horizontal 1, each call lowers Z by one degree, and
            // negative input raises it.
            currentRot.z -= RotateThreshhold * newInput.Horizontal;
            transform.localEulerAngles = currentRot;
        }
    }

    void Update()
    {

    }
}
