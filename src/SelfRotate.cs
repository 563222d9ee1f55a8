/*
 * Spins its object around the Z axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour {

	public float rotateSpeed;
	
	void Update () {
		this.transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
	}
}
