using System;
using UnityEngine;
[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class CameraSmoothFollow_Script : MonoBehaviour
{
	public GameObject[] targetsArray;

	private Transform target;
	public static float distance = 16f;

	public static float height = 6f;

	public float heightDamping = 2f;

	public float rotationDamping = 3f;

	public float currentHeight;

	public float currentRotationAngle;

	public Quaternion currentRotation;

	public float wantedRotationAngle;

	public float wantedHeight;

	public void Start()
	{
		target = targetsArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1].transform;
	}

	public void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		// Early angle calculation
		wantedRotationAngle = target.eulerAngles.y;
		// Early height calculation
		wantedHeight = target.position.y + height;
		// Early current angle calculation 
		currentRotationAngle = transform.eulerAngles.y;
		// Early current height
		currentHeight = transform.position.y;
		// Change the angle gradually
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		// Change the height gradually
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		// This is some sort of left to right angular dealie
		currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		transform.LookAt(target);
	}
}
