/*
 * Stops snowfall on the referenced SnowGlobalControl while a Player-tagged collider is inside this
 * trigger, and restarts it when that collider leaves.
 */
using UnityEngine;

[System.Serializable]
public class ParticleTrigger : MonoBehaviour{
	
	public GameObject snowControl;
	
	public virtual void OnTriggerEnter( Collider other ){					
		if(other.gameObject.tag == "Player"){			
			snowControl.GetComponent<SnowGlobalControl>().snowFall = false;
		}					
	}
	
	public virtual void OnTriggerExit( Collider other){						
		if(other.gameObject.tag == "Player") {			
			// SnowGlobalControl's next FixedUpdate switches this back off if accumulation has
			// already reached its offLevel.
			snowControl.GetComponent<SnowGlobalControl>().snowFall =true;
		}
	}
	
}
