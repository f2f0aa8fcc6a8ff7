/*
 * Steers a computer-controlled car through linked waypoints with Rigidbody physics. In each
 * physics step FixedUpdate takes a target point from the WayPoint or WayPoint2 chain according to
 * onSecondRoute. UpdateWithTargetPosition turns the front wheel transforms toward that target,
 * adds forward force and chooses drag. OnCollisionStay raises a wheel-contact flag that each step
 * consumes and clears, so thrust needs contact during the previous step. OnTriggerEnter moves both
 * waypoint pointers on together, Update's forward raycasts may then switch route once, and a car
 * slower than 4 units per second is rotated back toward its waypoint by ResetCar.
 */
using System;
using UnityEngine;

[Serializable]
public class AI_Script2 : MonoBehaviour
{
	public Transform frontLeftWheel;

	public Transform frontRightWheel;

	public Transform backLeftWheel;

	public Transform backRightWheel;

	public GameObject PlayerCar;

	public float wheelForce;

	/// <summary>
	/// Raised by OnCollisionStay on any wheel contact and cleared at the end of
	/// UpdateWithTargetPosition, so it reflects only the latest physics step.
	/// </summary>
	private bool hasWheelContact;

	private float steerMaxAngle;

	private WayPoint activeWayPoint;

	private WayPoint2 activeWayPoint2;

	private Transform TempPosition;

	private bool gameFinished;

	[NonSerialized]
	public static int carPosition;

	[NonSerialized]
	public static int position;

	private bool collion;

	private float _originalRotX;

	private float _originalRotZ;

	/// <summary>
	/// False steers along WayPoint (route 1), true along WayPoint2 (route 2); toggled by Update's
	/// raycasts.
	/// </summary>
	private bool onSecondRoute;

	/// <summary>
	/// Turns true at the first waypoint trigger and is not reset in this class; before that
	/// ResetCar returns at once.
	/// </summary>
	private bool reset;

	/// <summary>
	/// Stops Update from launching another ResetCar while one is still in its three-second wait.
	/// </summary>
	private bool resetting;

	/// <summary>
	/// 0 permits one route switch; Update sets 1 after switching and OnTriggerEnter restores 0 at
	/// each waypoint.
	/// </summary>
	private int path;

	private int route;

	private bool slow;

	/// <summary>
	/// The default 256 equals 1 &lt;&lt; 8, so the forward raycasts only hit colliders on layer 8.
	/// </summary>
	[HideInInspector]
	public int layerMask;

	private int time;

	private float timeCount;

	/// <summary>
	/// Static and shared by all instances of this class; every Start sets it to 0 and FinishTime
	/// copies timeCount into it.
	/// </summary>
	[NonSerialized]
	public static float RaceFinishTime;

	/// <summary>
	/// Only defaults; values saved on the component in the scene overwrite serialized public fields
	/// such as wheelForce after this runs.
	/// </summary>
	public AI_Script2()
	{
		wheelForce = 120f;
		steerMaxAngle = 25f;
		route = 1;
		layerMask = 256;
	}

	public virtual void Start()
	{
		RaceFinishTime = 0f;
		position = 0;
		activeWayPoint = WayPoint.start;
		activeWayPoint2 = WayPoint2.start;
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0.005f, 0f, 0f);
		GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.identity;
		// A fixed shape scaled by mass; mass 500 gives (500, 500, 1000), so rotating about the
		// local z axis takes twice the torque.
		GetComponent<Rigidbody>().inertiaTensor = new Vector3(1f, 1f, 2f) * GetComponent<Rigidbody>().mass;
		_originalRotX = transform.rotation.x;
		_originalRotZ = transform.rotation.z;
	}

	/// <summary>
	/// Inactive until Timer_Script.startRace is true. Steering is the target's bearing in local
	/// space, clamped to steerMaxAngle: local (10, 0, 10) gives atan2(10, 10) = 45 degrees, clamped
	/// to 25, and (-3, 0, 10) gives about -16.7, kept as is.
	/// </summary>
	public virtual void UpdateWithTargetPosition(Vector3 target)
	{
		if (Timer_Script.startRace && !gameFinished)
		{
			Vector3 relativePos = transform.InverseTransformPoint(target);
			float newSteer = Mathf.Atan2(relativePos.x, relativePos.z);
			newSteer *= Mathf.Rad2Deg;
			newSteer = Mathf.Clamp(newSteer, -steerMaxAngle, steerMaxAngle);
			frontLeftWheel.localEulerAngles = new Vector3(0f, newSteer, 0f);
			frontRightWheel.localEulerAngles = new Vector3(0f, newSteer, 0f);
			// Drag restarts at 0 each step and the following checks overwrite it in order, so the
			// last match wins: a sharp turn above 20 units per second at WayPoint_38 ends at 1.4,
			// not 4.
			GetComponent<Rigidbody>().drag = 0f;
			if (hasWheelContact)
			{
				// Forward force is applied only if a wheel had contact during the last physics
				// step; otherwise the car coasts.
				GetComponent<Rigidbody>().AddRelativeForce(0f, 0f, wheelForce);
				if (Mathf.Abs(newSteer) > 18f && GetComponent<Rigidbody>().velocity.magnitude > 10f)
				{
					GetComponent<Rigidbody>().drag = 4f;
				}
				if (activeWayPoint.name == "WayPoint_9" && !slow)
				{
					if (GetComponent<Rigidbody>().velocity.magnitude > 20f)
					{
						GetComponent<Rigidbody>().drag = 1.2f;
					}
				}
				else if (activeWayPoint.name == "WayPoint_36")
				{
					if (GetComponent<Rigidbody>().velocity.magnitude > 20f)
					{
						GetComponent<Rigidbody>().drag = 1.4f;
					}
				}
				else if (activeWayPoint.name == "WayPoint_38")
				{
					if (GetComponent<Rigidbody>().velocity.magnitude > 20f)
					{
						GetComponent<Rigidbody>().drag = 1.4f;
					}
				}
				else if (activeWayPoint.name == "WayPoint_59" && GetComponent<Rigidbody>().velocity.magnitude > 20f)
				{
					GetComponent<Rigidbody>().drag = 1.2f;
				}
				// Independent of the chain above, so above 80 units per second at WayPoint_2 a
				// drag of 20 replaces whatever was set.
				if (activeWayPoint.name == "WayPoint_2" && GetComponent<Rigidbody>().velocity.magnitude > 80f)
				{
					GetComponent<Rigidbody>().drag = 20f;
				}
			}
			Debug.DrawLine(transform.position, target);
			// Reset so that the next step pushes only if OnCollisionStay, which Unity calls after
			// this physics step, sees contact again.
			hasWheelContact = false;
		}
	}

	public virtual void FixedUpdate()
	{
		// Seconds since load minus time and one; time at 0 and Time.time at 12 give 11. FinishTime
		// copies this value.
		timeCount = Time.time - time - 1f;
		Vector3 target;
		if (!onSecondRoute)
		{
			// route notes which chain gave the target, so ResetCar rotates toward that same chain.
			target = activeWayPoint.CalculateTargetPosition(transform.position);
			route = 1;
		}
		else
		{
			target = activeWayPoint2.CalculateTargetPosition(transform.position);
			route = 2;
		}
		UpdateWithTargetPosition(target);
	}

	/// <summary>
	/// Entering the current collider of either chain steps both chains forward by one so they stay
	/// aligned, arms ResetCar and permits another route switch.
	/// </summary>
	public virtual void OnTriggerEnter(Collider triggerWaypoint)
	{
		if (activeWayPoint.collider == triggerWaypoint && !gameFinished)
		{
			reset = true;
			activeWayPoint = activeWayPoint.next;
			activeWayPoint2 = activeWayPoint2.next;
			path = 0;
		}
		if (activeWayPoint2.collider == triggerWaypoint && !gameFinished)
		{
			reset = true;
			activeWayPoint = activeWayPoint.next;
			activeWayPoint2 = activeWayPoint2.next;
			path = 0;
		}
	}

	public virtual void Update()
	{
		Vector3 fwd = new Vector3(transform.forward.x, transform.forward.y, transform.forward.z) * 40f;
		RaycastHit hitInfo = default(RaycastHit);
		// Casts 40 units ahead from 0.6 above the front left wheel; a hit on an object named Body
		// on the mask layer toggles the route while path is 0.
		if (Physics.Raycast(new Vector3(frontLeftWheel.transform.position.x, frontLeftWheel.transform.position.y + 0.6f, frontLeftWheel.transform.position.z), fwd, out hitInfo, 40f, layerMask) && hitInfo.collider.gameObject.name == "Body" && path == 0)
		{
			if (onSecondRoute)
			{
				onSecondRoute = false;
			}
			else
			{
				onSecondRoute = true;
			}
			// path = 1 also stops the right-wheel ray below from toggling the route back this
			// frame.
			path = 1;
		}
		if (Physics.Raycast(new Vector3(frontRightWheel.transform.position.x, frontRightWheel.transform.position.y + 0.6f, frontRightWheel.transform.position.z), fwd, out hitInfo, 40f, layerMask) && hitInfo.collider.gameObject.name == "Body" && path == 0)
		{
			if (onSecondRoute)
			{
				onSecondRoute = false;
			}
			else
			{
				onSecondRoute = true;
			}
			path = 1;
		}
		// Under 4 units per second a reset coroutine starts, unless one is still running.
		if (GetComponent<Rigidbody>().velocity.magnitude < 4f && !resetting)
		{
			StartCoroutine(ResetCar());
		}
	}

	/// <summary>
	/// Compares each contact's own collider with the four wheel transforms; any match sets the
	/// flag.
	/// </summary>
	public virtual void OnCollisionStay(Collision collision)
	{
		foreach (ContactPoint contact in collision.contacts)
		{
			if (contact.thisCollider.transform == frontLeftWheel)
			{
				hasWheelContact = true;
			}
			if (contact.thisCollider.transform == frontRightWheel)
			{
				hasWheelContact = true;
			}
			if (contact.thisCollider.transform == backLeftWheel)
			{
				hasWheelContact = true;
			}
			if (contact.thisCollider.transform == backRightWheel)
			{
				hasWheelContact = true;
			}
		}
	}

	/// <summary>
	/// If the other collider is named FL_Collider, PlayerCar's velocity is overwritten: x is 8 when
	/// the player is at or beyond this car in world x, else -10, y is 0 and z gains 5.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.name == "FL_Collider")
		{
			if (PlayerCar.rigidbody.position.x >= GetComponent<Rigidbody>().position.x)
			{
				PlayerCar.rigidbody.velocity = new Vector3(8f, 0f, PlayerCar.rigidbody.velocity.z + 5f);
			}
			if (PlayerCar.rigidbody.position.x < GetComponent<Rigidbody>().position.x)
			{
				PlayerCar.rigidbody.velocity = new Vector3(-10f, 0f, PlayerCar.rigidbody.velocity.z + 5f);
			}
		}
	}

	/// <summary>
	/// After three seconds, rotates the car toward the active waypoint of the route current at that
	/// moment; within 10 units of the WayPoint it uses CalculateTargetRotation2, otherwise
	/// CalculateTargetRotation. Distance is always taken to the WayPoint chain, even on route 2.
	/// </summary>
	public virtual System.Collections.IEnumerator ResetCar()
	{
		if (reset)
		{
			resetting = true;
			if (Vector3.Distance(transform.position, activeWayPoint.transform.position) < 10f)
			{
				yield return new WaitForSeconds(3f);
				if (route == 1)
				{
					GetComponent<Rigidbody>().MoveRotation(activeWayPoint.CalculateTargetRotation2(transform.position));
				}
				else
				{
					GetComponent<Rigidbody>().MoveRotation(activeWayPoint2.CalculateTargetRotation2(transform.position));
				}
			}
			else
			{
				yield return new WaitForSeconds(3f);
				if (route == 1)
				{
					GetComponent<Rigidbody>().MoveRotation(activeWayPoint.CalculateTargetRotation(transform.position));
				}
				else
				{
					GetComponent<Rigidbody>().MoveRotation(activeWayPoint2.CalculateTargetRotation(transform.position));
				}
			}
			resetting = false;
		}
	}

	public virtual void FinishTime()
	{
		RaceFinishTime = timeCount;
	}

	/// <summary>
	/// Clears linear velocity and disables gravity; angular velocity stays unchanged.
	/// </summary>
	public virtual void stopCar()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
	}

	/// <summary>
	/// Sets PlayerCar in place of the inspector; OnCollisionEnter needs it assigned before an
	/// FL_Collider contact.
	/// </summary>
	public virtual void getPlayerCar(GameObject playerSelectedCar)
	{
		PlayerCar = playerSelectedCar;
	}
}
