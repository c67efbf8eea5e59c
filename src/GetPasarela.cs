/*
 * Reads the race setup from the PasaSeleccionCar component on the PasaVariables object, then tunes
 * graphics to its performance value. Start copies track, car, direction and lap count into public
 * fields. At performance 0 it switches the sun light to vertex lighting, turns off soft vegetation
 * and hides MainShadow; at 1 it restores pixel lighting and the shadow. It then walks every
 * GameObject and sets Reflective/Specular materials to plain Specular at 0, or reassigns
 * Reflective/Specular otherwise. Every lookup is by name string, so a renamed object, component or
 * property fails only at run time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class GetPasarela : MonoBehaviour
{
	public object pasarela;

	public int activeTrack;

	public int activeCar;

	public int activeDirection;

	public int totalLaps;

	private object cameras;

	public void Start ()
	{
		pasarela = GameObject.Find("PasaVariables");
		// Properties are read by name at run time, so each must exist on PasaSeleccionCar and hold
		// an int for UnboxInt32 to succeed.
		object pasarelaScript = UnityRuntimeServices.Invoke(pasarela, "GetComponent", new object[]{"PasaSeleccionCar"}, typeof(MonoBehaviour));
		activeTrack = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(pasarelaScript, "pasaTrack"));
		activeCar = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(pasarelaScript, "pasaCar"));
		activeDirection = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(pasarelaScript, "pasaDirection"));
		totalLaps = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(pasarelaScript, "totalLaps"));
		object opt = RuntimeServices.GetProperty(pasarelaScript, "performance");
		GameObject lightOptions = GameObject.Find("Luz Solar");
		GameObject mainShadowOptions = GameObject.Find("MainShadow");
		cameras = FindObjectsOfType(typeof(Camera));
		// opt is compared by value; any value other than 0 or 1 leaves the light and shadow
		// exactly as the scene set them.
		if (RuntimeServices.EqualityOperator(opt, 0))
		{
			lightOptions.light.renderMode = LightRenderMode.ForceVertex;
			QualitySettings.softVegetation = false;
			mainShadowOptions.active = false;
		}
		else
		{
			if (RuntimeServices.EqualityOperator(opt, 1))
			{
				lightOptions.light.renderMode = LightRenderMode.ForcePixel;
				mainShadowOptions.active = true;
			}
		}
		object gameObjects = FindObjectsOfType(typeof(GameObject));
		object o;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(gameObjects);
		while (enumerator.MoveNext())
		{
			o = enumerator.Current;
			// Only objects that have a renderer whose material currently uses Reflective/Specular
			// are touched; reading renderer.material gives each object its own material instance.
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(o, "renderer"), null) && RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(o, "renderer"), "material"), "shader"), Shader.Find("Reflective/Specular")))
			{
				if (RuntimeServices.EqualityOperator(opt, 0))
				{
					RuntimeServices.SetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(o, "renderer"), "material"), "shader", Shader.Find("Specular"));
				}
				else
				{
					RuntimeServices.SetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(o, "renderer"), "material"), "shader", Shader.Find("Reflective/Specular"));
				}
			}
		}
	}

	public void Main ()
	{
	}
}
