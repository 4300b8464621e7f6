/*
 * Returns a pooled particle effect to SmartPool after its main system's duration on each enable.
 * Before that, it recolors every child particle system white, clears it and stops it.
 */
using UnityEngine;
using System.Collections;
public class unspawnParticles : MonoBehaviour {

private SmartPool myPool;
private ParticleSystem pEmitter;

public virtual void  Awake () {
	pEmitter = (ParticleSystem) this.gameObject.GetComponent(typeof(ParticleSystem));
	myPool = (SmartPool) this.gameObject.GetComponent(typeof(SmartPool));
}

public virtual void  OnEnable () {
	StartCoroutine(UnspawnAndReset(pEmitter.duration));
}

public virtual IEnumerator  UnspawnAndReset ( float delay  ) {
	yield return new WaitForSeconds(delay);
	// The reset comes before Despawn so a reused effect starts clean.
	ParticleSystem[] pes = this.gameObject.GetComponentsInChildren<ParticleSystem>();
	for(int ix = 0, ixLength = pes.Length; ix < ixLength; ix++){
		pes[ix].startColor = Color.white;
		pes[ix].Clear();
		pes[ix].Stop();
	}
	SmartPool.Despawn(this.gameObject);
}


//Back to MonoBehaviour
}
