/*
 * Serializable choice between two save formats, Triangles or Quads.
 */
using System;
using UnityEngine;

public partial class Export_Terrain
{
	[System.Serializable]
	public enum SaveFormat
	{
		Triangles,
		Quads
	}
}
