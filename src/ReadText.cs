/*
 * ReadFile writes each line of a text file to the Unity console, one Debug.Log per line, or logs a
 * single message when the path does not exist.
 */
using System;
using System.IO;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ReadText : MonoBehaviour
{
    public void ReadFile(string file)
    {
        if (File.Exists(file))
        {
            var sr = File.OpenText(file);
            var line = sr.ReadLine();
            // ReadLine returns null at end of file, which ends the loop; an empty file logs
            // nothing.
            while (line != null)
            {
                Debug.Log(line);
                line = sr.ReadLine();
            }
            sr.Close();
        }
        else
            Debug.Log("Could not Open the file: " + file + " for reading.");
    }

    public void Main()
    {
    }
}
