/*
 * Each GUI pass draws the frenteVelocimetro texture in a 450x256 box at the screen's bottom-right
 * corner.
 */
using System;

using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class c : MonoBehaviour
{
	public Texture2D frenteVelocimetro;
	
	public void OnGUI ()
	{
		GUI.Label(new Rect(Screen.width - 450, Screen.height - 256, 450, 256), frenteVelocimetro);
	}

	public void Main ()
	{
	}
}
