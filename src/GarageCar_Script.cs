/*
 * Runs a display car in the garage. Each frame it sets drag from speed and averages the two front
 * wheels' RPM through the current gear ratio to get engine RPM. It then shifts gears and drives
 * both front wheels with torque scaled by the static speedFactor. Other scripts set the static
 * freezeCar flag; while it is set, speedFactor drops to zero and every position and rotation axis
 * is locked, otherwise speedFactor is 2.5.
 */
using UnityEngine;

[System.Serializable]
public class GarageCar_Script : MonoBehaviour {
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public float[]	GearRatio;
	public int		CurrentGear;
	public float	EngineTorque = 600.0f;
	public float	MaxEngineRPM = 3000.0f;
	public float	MinEngineRPM = 1000.0f;
	private float	EngineRPM = 0.0f;

	//new for scaling
	private float 		originalWidth = 1024.0f; 
	private float 		originalHeight = 768.0f;
	private Vector3 	scale;
	
	public GUISkin 		skin ;
	
	public static float speedFactor;
	public static bool freezeCar;
	
	// Use this for initialization
	public virtual void  Start (){
		// A fixed local offset replaces the centre of mass that Unity works out from the
		// colliders.
		GetComponent<Rigidbody>().centerOfMass = new Vector3(-0.013f, 0,0);
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Drag grows linearly with speed, for example 0.2 at 50 m/s.
		GetComponent<Rigidbody>().drag = GetComponent<Rigidbody>().velocity.magnitude/250;
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2 * GearRatio[CurrentGear];
		ShiftGears();
		// speedFactor is only updated further down, so the torque here uses the previous frame's
		// value; 600 / 2.71 * 2.5 gives about 553.
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * speedFactor;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * speedFactor;
		
		if(freezeCar){
			speedFactor = 0.0f;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX 
									| RigidbodyConstraints.FreezeRotationY
									| RigidbodyConstraints.FreezeRotationZ
									| RigidbodyConstraints.FreezePositionX
									| RigidbodyConstraints.FreezePositionY
									| RigidbodyConstraints.FreezePositionZ;
		}else{
			speedFactor = 2.5f;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}
	
	public virtual void ShiftGears() {
		int AppropriateGear;
								
		// On an upshift, the gear picked is the first index whose ratio keeps left-wheel RPM times
		// ratio below the maximum. At 800 rpm with ratios {4.31, 2.71}, 3448 fails and 2168
		// passes, so gear 1.
		if ( EngineRPM >= MaxEngineRPM ) {
			AppropriateGear = CurrentGear;
			
			for ( int i = 0; i < GearRatio.Length; i ++ ) {
				if ( FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
			
		// On a downshift the scan runs from the last gear down and takes the first one above the
		// minimum. At 300 rpm, 1.88 gives 564, 2.71 gives 813 and 4.31 gives 1293, so gear 0 wins;
		// if no gear passes, the gear stays the same.
		if ( EngineRPM <= MinEngineRPM ) {
			AppropriateGear = CurrentGear;
			
			for ( int j = GearRatio.Length-1; j >= 0; j -- ) {
				if ( FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM ) {
					AppropriateGear = j;
					break;
				}			
			}
			
			CurrentGear = AppropriateGear;
		}	
	}	
}
