/*
 * Keeps this component's object alive when a new scene loads.
 */
using System;

using UnityEngine;

[System.Serializable]
public class DontDestroy : MonoBehaviour
{
	public void Awake ()
	{
		DontDestroyOnLoad(this);
	}

	public void Main ()
	{
	}
}
