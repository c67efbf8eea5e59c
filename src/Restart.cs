/*
 * Pressing the R key reloads scene index 0 of the build.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Restart : MonoBehaviour
{
    public void Update()
    {
        if (Input.GetKeyDown("r"))
        {
            Application.LoadLevel(0);
        }
    }

    public void Main()
    {
    }
}
