/*
 * Spins the object by fixed per-axis degrees each frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class csRotate : MonoBehaviour {

	public float XRotateSpeed;
	public float YRotateSpeed;
	public float ZRotateSpeed;

	void Update () {

		transform.Rotate (XRotateSpeed, YRotateSpeed, ZRotateSpeed);
	}
}
