/*
 * Marks each enemy whose collider enters this trigger as discovered, which starts its halo and its
 * hide timer.
 */
using UnityEngine;

public class SonarImpact : MonoBehaviour
{
    void OnTriggerEnter(Collider Col)
    {
        Col.GetComponent<Enemy>().Discovered();
    }
}
