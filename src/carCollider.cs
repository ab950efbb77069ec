/*
 * Any trigger contact ends the run by zeroing carController's static frameCount and isGameRunning
 * flag.
 */
using UnityEngine;


[System.Serializable]
public class carCollider : MonoBehaviour {

	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnTriggerEnter (Collider other) {
      carController.frameCount=0;
      carController.isGameRunning = false;
	}

}
