/*
 * Counts how many times any collider enters this object's trigger and prints the running total to
 * the console.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ControlPuerta : MonoBehaviour
{
	private int lap;

	public ControlPuerta()
	{
		lap = 0;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		lap++;
		print(lap);
	}

	public virtual void Main()
	{
	}
}
