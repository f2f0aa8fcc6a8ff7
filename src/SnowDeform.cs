/*
 * Raises and lowers the vertices of this object's mesh to model snow building up and being
 * ploughed. Every physics step, FixedUpdate reads the shared accumulation from SnowGlobalControl
 * and sets the rise and plough flags. While accumulation is above 0.52, it also starts a Deform
 * coroutine. Deform shifts each vertex, waits one fixed update, then writes the mesh back and
 * recalculates its normals.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class SnowDeform : MonoBehaviour
{
	private float acum;

	private bool snowFall;

	private bool snowRise;

	private bool snowDeform;

	private bool snowPlow;

	private float transitionSpeed;

	public int riseScale;

	public float maximumHeight;

	public float plowDistance;

	public int plowPower;

	public bool plowingEnabled;

	[NonSerialized]
	public static GameObject plow;

	private Transform plowTransform;

	public GameObject plowParticles;

	private Transform mytransform;

	private Vector3[] vertices;

	private int vertCount;

	private GameObject snowAcum;

	private GameObject snowPart;

	/// <summary>
	/// Deform loops up to the vertex count cached here, so the mesh must keep the same vertex
	/// count.
	/// </summary>
	public virtual void Awake()
	{
		mytransform = transform;
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		vertCount = mesh.vertices.Length;
	}

	public virtual void FixedUpdate()
	{
		transitionSpeed = SnowGlobalControl.extTransitionSpeed;
		acum = SnowGlobalControl.varAcum;
		snowFall = SnowGlobalControl.extSnowFall;
		// Snow rises only while accumulation is between 0.52 and maximumHeight.
		if (acum >= 0.52f)
		{
			if (acum < maximumHeight)
			{
				snowRise = true;
			}

			else
			{
				snowRise = false;
			}
		}

		else
		{
			snowRise = false;
		}

		if (acum > 0.52f)
		{
			snowDeform = true;
			snowPlow = true;
			// A new coroutine starts on every physics step while accumulation stays above the
			// threshold.
			StartCoroutine(Deform());
		}

		else
		{
			snowDeform = false;
			snowPlow = false;
		}
	}

	public virtual IEnumerator Deform()
	{
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		Vector3[] vertices = mesh.vertices;
		plow = GameObject.FindWithTag("Player");
		plowTransform = plow.transform;
		for (int i = 0; i < vertCount; i++)
		{
			Vector3 worldVert = mytransform.TransformPoint(vertices[i]);
			float dist = Vector3.Distance(plowTransform.position, worldVert);
			// Example: riseScale 1, snowDir 1, deltaTime 0.02 and transitionSpeed 100 raise a
			// vertex by 0.001 per pass.
			if (snowRise)
			{
				vertices[i].y += riseScale * SnowGlobalControl.snowDir * (Time.deltaTime * (transitionSpeed * 0.0005f));
			}

			// Each vertex within plowDistance of the player, while the player moves faster than
			// 0.1, spawns its own particle instance and is pushed down in proportion to
			// accumulation.
			if (dist < plowDistance && snowPlow && SnowFootprints.playerVelocity > 0.1f)
			{
				UnityEngine.Object.Instantiate(plowParticles, plowTransform.position, Quaternion.identity);
				vertices[i].y -= plowPower * acum * (Time.deltaTime * 0.02f);
			}
		}

		yield return new WaitForFixedUpdate();
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}
}
