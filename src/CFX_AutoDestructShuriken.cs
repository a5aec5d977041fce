using UnityEngine;
using System.Collections;

// Simple script that destroys a GameObject when all particles are dead. Useful for Shuriken particle system.

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {

	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(true) {
			// Checking every half second instead of every frame. IsAlive(true) also counts child
			// systems.
			yield return new WaitForSeconds(0.5f);
			if(!this.GetComponent<ParticleSystem>().IsAlive(true))
			{
				// Deactivating keeps the object for reuse, and OnEnable restarts this check when
				// it is enabled again.
				if(OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(this.gameObject);
				break;
			}
		}
		
	}
}
