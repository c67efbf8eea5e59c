/*
 * Adds no behaviour: Update and Main are both empty.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SplashScreen : MonoBehaviour
{
    public void Update()
    {
    }

    public void Main()
    {
    }
}
