/*
 * Holds the camera at a fixed offset from target. With useStartPosition set, Start takes the
 * offset and the X tilt from where the camera sits in the scene.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform target;
	public Vector3 posOffset;
	public float XRotationOffset;
	public bool rotateWithPlayer;
	public bool useStartPosition;

	// Use this for initialization
	void Start () {
		if (useStartPosition) {
			posOffset = transform.position - target.transform.position;
			XRotationOffset = transform.rotation.eulerAngles.x;
		}
	}
	
	// Update is called once per frame
	void Update () {

		transform.position = target.position + posOffset;

		if (rotateWithPlayer) {
			transform.rotation = target.rotation;
			// The target's rotation is copied first, and then the camera's own X tilt is put back.
			ChangeRotationX (transform, XRotationOffset);
		}
	}

	void AddRotationX(Transform trans, float deltaX){

		float oldX = trans.rotation.eulerAngles.x;
		ChangeRotationX (trans, oldX + deltaX);
	}

	/// <summary>
	/// Replaces only the X Euler angle, so a target at (0,90,0) with an X offset of 30 gives the
	/// camera (30,90,0).
	/// </summary>
	void ChangeRotationX(Transform trans, float newX){

		Vector3 temp = trans.rotation.eulerAngles;
		temp.x = newX;
		Quaternion newRotation = trans.rotation;
		newRotation.eulerAngles = temp;
		trans.rotation = newRotation;

	}
	
}
