/*
 * Removes its own game object one second after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class ExplodeRemove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(Remove());
	}

	IEnumerator Remove()
	{
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
}
