using UnityEngine;
using System.Collections;

// Delays Shuriken particle systems to fix bug when fresh spawned Shuriken systems stay on same position as on parent emitter.

public class CFX_ShurikenThreadFix : MonoBehaviour 
{
	private ParticleSystem[] systems;

	void OnEnable()
	{
		systems = this.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem system in systems){
			// Stopping and clearing the children keeps them from emitting at the spawn position.
			// They are restarted one frame later.
			system.Stop(true);
			system.Clear(true);
		}
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame ()
	{
		// Waits exactly one frame before playing.
		yield return null;

		foreach(ParticleSystem system in systems){
			system.Play(true);
		}
	}
}
