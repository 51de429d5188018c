/*
 * Destroys this object once it falls behind the main camera on z, checking every half second
 * through a flag-guarded coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParentObject_Script : MonoBehaviour {
	bool check;
	void Update () {
		if (!check) {
		StartCoroutine ("CheckPositionToDestroy");
		}
	}
	IEnumerator CheckPositionToDestroy(){
		check = true;
		if (transform.position.z < Camera.main.transform.position.z) {
			Destroy (gameObject);
		}
		
		yield return new WaitForSeconds (0.5f);
		check = false;
	}
}
