/*
 * Runs an enemy's cannon from a pool of objects tagged "EnemyBullet". Action fires only when both
 * this cannon and its Owner allow it. Shoot launches a bullet, waits ten seconds, and calls Action
 * again half a second later, so firing repeats until the Owner stops allowing it. The loop then
 * stays idle until Enemy schedules Action again. Shoot2 and Reload form a similar loop with a
 * five-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCannon : MonoBehaviour
{
    public Enemy Owner;

    public GameObject BulletPrefab;
    public List<GameObject> AllBullets = new List<GameObject>();
    public Vector3 TargetPos;
    public bool CanShoot = true;
    public float bulletY;
    public float RotateThreshhold = 1;

    private void Awake()
    {
        GameObject[] Bullets = GameObject.FindGameObjectsWithTag("EnemyBullet");

        foreach (GameObject B in Bullets)
        {
            AllBullets.Add(B);
            B.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first inactive bullet and activates it, and instantiates a new bullet into the
    /// pool if none is free.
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

        // Both flags must be true. The cannon's own flag spaces the shots, and the Owner's flag
        // reflects whether the enemy is in shooting range.
        if (CanShoot && Owner.CanShoot)
        {

            StartCoroutine(Shoot());
        }
    }

    public void Shoot2()
    {
        if (CanShoot)
        {
            Debug.Log("Shoot called from enemy cannon");
            CanShoot = false;
            GameObject NewBullet = PickObjectFromPool(BulletPrefab, AllBullets);
            NewBullet.GetComponent<EnemyBulletController>().ShootBullet(transform.position, bulletY, transform.rotation);

            Invoke("Reload", 5);
        }
    }

    void Reload()
    {
        CanShoot = true;
        Action();
    }

    //Shoots a bullet
    IEnumerator Shoot()
    {
        Debug.Log("Shoot called from enemy cannon");
        CanShoot = false;
        GameObject NewBullet = PickObjectFromPool(BulletPrefab, AllBullets);
        NewBullet.GetComponent<EnemyBulletController>().ShootBullet(transform.position, bulletY, transform.rotation);
        yield return new WaitForSeconds(10f);
        CanShoot = true;
        // This re-entry into Action is what keeps the cannon firing.
        Invoke("Action", 0.5f);
    }



}
