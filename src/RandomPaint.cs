/*
 * At Start, gives each Transform in Parts a random material colour, then repaints every part from
 * index 3 onward with the colour part 3 received, so parts 0 to 2 keep their own colours and the
 * rest share one.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RandomPaint : MonoBehaviour
{
    public Transform[] Parts;

    private float paintColorRed;

    private float paintColorGreen;

    private float paintColorBlue;

    public void Start()
    {
        var index = 0;
        while (index < Parts.Length)
        {
            // Each channel is drawn independently in 0..1, so any RGB colour can result; alpha
            // stays at Color's default of 1.
            paintColorRed = UnityEngine.Random.Range(0f, 1f);
            paintColorGreen = UnityEngine.Random.Range(0f, 1f);
            paintColorBlue = UnityEngine.Random.Range(0f, 1f);
            Parts[index].renderer.material.color = new Color(paintColorRed, paintColorGreen, paintColorBlue);
            index++;
        }

        // Parts needs at least four entries, or this index is out of range.
        var baseColor = Parts[3].renderer.material.color;
        var partIndex = 3;
        while (partIndex < Parts.Length)
        {
            Parts[partIndex].renderer.material.color = new Color(baseColor.r, baseColor.g, baseColor.b);
            partIndex++;
        }
    }

    public void Main()
    {
    }
}
