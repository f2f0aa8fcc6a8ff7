/*
 * When a car enters this trigger, stores the checkpoint number parsed from this object's name in
 * the static carsController_Script field matching the car's tag.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
[Serializable]
public class CheckPointController_Script : MonoBehaviour
{
	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("playerCar"))
		{
			// The object's name must be the checkpoint number. Each tag has its own field, so
			// every car's progress is tracked separately.
			carsController_Script.player_checkPoint = UnityBuiltins.parseInt(transform.name);
		}
		if (other.CompareTag("enemyCar1"))
		{
			carsController_Script.enemy1_checkPoint = UnityBuiltins.parseInt(transform.name);
		}
		if (other.CompareTag("enemyCar2"))
		{
			carsController_Script.enemy2_checkPoint = UnityBuiltins.parseInt(transform.name);
		}
		if (other.CompareTag("enemyCar3"))
		{
			carsController_Script.enemy3_checkPoint = UnityBuiltins.parseInt(transform.name);
		}
		if (other.CompareTag("enemyCar4"))
		{
			carsController_Script.enemy4_checkPoint = UnityBuiltins.parseInt(transform.name);
		}
		if (other.CompareTag("enemyCar5"))
		{
			carsController_Script.enemy5_checkPoint = UnityBuiltins.parseInt(transform.name);
		}
	}
}
