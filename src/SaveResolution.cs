/*
 * Serializable choice of save resolution: Full, Half or Quarter.
 */
using System;
using UnityEngine;

public partial class Export_Terrain
{
	[System.Serializable]
	public enum SaveResolution
	{
		Full,
		Half,
		Quarter,
	}
}
