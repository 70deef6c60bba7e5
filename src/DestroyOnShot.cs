using UnityEngine;

public class DestroyOnShot : MonoBehaviour
{
    public GameObject destroyThis;

    public bool aboutToDestroy;

    public GameObject minimapTombstone;

    //Destroys itself (and a visually prettier explosion) on Bullet contact / records this kill to GameManager for Victory
    public void DestroyThis()
    {
        // The flag makes repeat hits during the half-second delay count one kill and leave one
        // tombstone.
        if (!aboutToDestroy)
        {
            GameObject tombstone = Instantiate(minimapTombstone);
            tombstone.transform.position = transform.position;
            tombstone.transform.parent = transform.parent;
            Destroy(destroyThis, 0.5f);
            aboutToDestroy = true;
            // The kill is reported once per enemy toward the win count.
            GameManager.gm.EnemyDestroyed();
        }
    }
}
