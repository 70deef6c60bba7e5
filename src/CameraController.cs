/*
 * Eases the camera toward Player every frame and, when rotateWithPlayer is set, copies the
 * player's rotation.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform Player;
    public float SmoothTime;

    public bool rotateWithPlayer;

    private Vector3 Offset;
    private Vector3 Velocity = Vector3.zero;
    private static bool cameraWarp = false;

    public static bool CameraWarp
    {
        get { return CameraController.cameraWarp; }
    }

    void Update()
    {
        FollowPlayer(transform.position);
        Offset = Player.position - transform.position;

        if (rotateWithPlayer)
        {
            transform.rotation = Player.transform.rotation;
        }
    }

    void LateUpdate()
    {

    }

    void FollowPlayer(Vector3 CurrentP)
    {
        // The smoothing time is SmoothTime squared, so 0.5 gives 0.25 seconds, and the catch-up
        // speed is capped at 0.5 units per second.
        transform.position = Vector3.SmoothDamp(CurrentP, Player.position, ref Velocity, (SmoothTime * SmoothTime), 0.5f);
    }
}
