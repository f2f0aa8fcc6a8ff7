/*
 * A collision raises a static flag that the garage controller handles.
 */
using UnityEngine;

[System.Serializable]
public class GarageTarget2Controller_Script1 : MonoBehaviour {
	public static bool setTriggerOFF = false;
	
	public virtual void OnCollisionEnter(Collision other) {
		setTriggerOFF =  true;
	}
}
