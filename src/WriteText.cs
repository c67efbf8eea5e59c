/*
 * At Start, writes a two-line sample preferences file, or only logs a message if fileName already
 * exists; the second line has 1 and 4.2 formatted into it.
 */
using UnityEngine;
using System.IO;
using System;

[System.Serializable]
public class WriteText : MonoBehaviour {
	
	public string fileName = "MyFile.txt";
	
	// Use this for initialization
	void  Start (){
	
		if(File.Exists(fileName))	
		{
			Debug.Log(fileName+" already exists.");
			return;
		}
		
		StreamWriter sr = File.CreateText(fileName);
 		sr.WriteLine ("Preferences");
 		sr.WriteLine ("I can write ints {0} or floats {1}, and so on.",1,4.2f); 
		sr.Close();	
	}
}
