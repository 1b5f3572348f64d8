/*
 * Sets its object's world rotation to identity every frame, so it never turns with its parent.
 */
using UnityEngine;

public class TargetReset : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		this.transform.rotation = Quaternion.identity;
	}
}
