/*
 * A collision freezes the garage car and enables the selection arrows.
 */
using UnityEngine;

[System.Serializable]
public class GarageTarget1Controller_Script : MonoBehaviour {
	public virtual void OnCollisionEnter(Collision other) {
		GarageCar_Script.freezeCar = true;
		GarageController_Script.isNotDisableFunction = true;
	}	
}
