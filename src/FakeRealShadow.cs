/*
 * Each frame, rotates this object toward the MainLight position vector, using its parent's forward
 * as up.
 */
using System;

using UnityEngine;

[System.Serializable]
public class FakeRealShadow : MonoBehaviour
{
	public Transform MainLight;

	public void Update ()
	{
		Quaternion rotation = Quaternion.LookRotation(MainLight.position, transform.parent.forward);
		transform.rotation = rotation;
	}

	public void Main ()
	{
	}
}
