/*
 * Cycles the renderer's main texture through textures, one frame every changeInterval seconds;
 * Main first shows the single texture.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Semaforo : MonoBehaviour
{
    public Texture texture;

    public Texture[] textures;

    public float changeInterval;

    public Semaforo()
    {
        changeInterval = 0.33f;
    }

    public void Update()
    {
        // An empty array returns early, which avoids the modulo by zero below and keeps the
        // current texture.
        if (textures.Length == 0)
        {
            return;
        }

        // Frame is elapsed time divided by the interval, wrapped by the count; at 1.0 s with 0.33
        // s and 3 textures, 1.0 / 0.33 = 3.03 truncates to 3, and 3 % 3 = 0.
        var frame = (int) (Time.time / changeInterval);
        frame %= textures.Length;
        var material = this.renderer.material;
        material.mainTexture = textures[RuntimeServices.NormalizeArrayIndex(textures, frame)];
    }

    public void Main()
    {
        this.renderer.material.mainTexture = texture;
    }
}
