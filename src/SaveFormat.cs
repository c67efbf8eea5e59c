/*
 * Serializable choice between two save formats, Triangles or Quads.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum SaveFormat
{
	Triangles,
	Quads
}
