using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class OnExplosion : MonoBehaviour {
	
	// the explosion characteristics
	public float explosionRadius = 50;
	public float explosionPower = 10;
	public float explosionDamage = 100;
	public float explosionTimeout = 2;
	
	// emit the explosion particles briefly, then remove the explosion after the timeout
	public System.Collections.IEnumerator Start(){
		if(particleEmitter) {
			particleEmitter.emit = true;
			yield return new WaitForSeconds (0.5f);
			particleEmitter.emit = false;
		}
		// Removal is scheduled from the moment emission stops, or at once when there is no
		// emitter.
		Destroy(gameObject, explosionTimeout);
	}
	
}
