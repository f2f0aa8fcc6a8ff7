/*
 * Drives the player's car from the arrow axes through its two front wheels, unless controls are
 * disabled (the countdown and the pause disable them).
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerCar_Script : MonoBehaviour
{
	public WheelCollider FrontLeftWheel;

	public WheelCollider FrontRightWheel;

	public float EngineTorque = 600f;

	[NonSerialized]
	public static bool disableControls;

	public virtual void Update()
	{
		if (disableControls)
		{
			FrontLeftWheel.motorTorque = 0;
			FrontRightWheel.motorTorque = 0;
		}
		else
		{
			FrontLeftWheel.motorTorque = EngineTorque * Input.GetAxis("Vertical");
			FrontRightWheel.motorTorque = EngineTorque * Input.GetAxis("Vertical");
			FrontLeftWheel.steerAngle = 25 * Input.GetAxis("Horizontal");
			FrontRightWheel.steerAngle = 25 * Input.GetAxis("Horizontal");
		}
	}
}
