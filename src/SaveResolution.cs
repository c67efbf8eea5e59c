/*
 * Serializable choice of save resolution: Full, Half or Quarter.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum SaveResolution
{
	Full,
	Half,
	Quarter,
}
