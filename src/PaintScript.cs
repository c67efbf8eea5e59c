/*
 * Lets the player recolour the three paintable regions of the selected car and stores the result
 * in PlayerPrefs for each car. Start reads the car index from another component, loads that car's
 * saved colours and paints every object tagged "Color". On each GUI pass OnGUI lets the player
 * pick a region and move RGB sliders, and writes the result to that material and to the working
 * copies bodyColor0, centerlineColor0 and detailsColor0. The following Update compares those
 * copies with the stored values, saves any that differ and re-applies the colours. A COLORIZE
 * button randomizes all three regions and saves them at once.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Unity component holding the paint state. The colours live in object fields, so every read and
/// comparison goes through the RuntimeServices dynamic helpers instead of typed code.
/// </summary>
[Serializable]
public class PaintScript : MonoBehaviour
{
	/// <summary>
	/// Filled by the tag search in Start, Update and randomColors, so anything assigned in the
	/// Inspector is replaced. Index 0 gets the body colour and index 1 the centerline colour; index
	/// 2 and every later index get the details colour.
	/// </summary>
	public GameObject[] Parts;

	/// <summary>
	/// Skin applied to every control drawn in OnGUI; the named styles "SimpleText", "SimpleText2"
	/// and "SimpleText3" are looked up in it.
	/// </summary>
	public GUISkin Skin;

	/// <summary>
	/// Boxed int: -1 means no region is selected, 0 is body, 1 is centerline and 2 is details.
	/// Slider edits and saving happen only while it is not -1. Update sets it back to -1 whenever
	/// the car changes or after COLORIZE.
	/// </summary>
	private object activePart;

	/// <summary>
	/// Slider values for the selected region, each in 0..1. They are reseeded from the region's
	/// material colour on every OnGUI pass, so the sliders always show what is on screen.
	/// </summary>
	private float paintColorRed;

	private float paintColorGreen;

	private float paintColorBlue;

	/// <summary>
	/// Colours last loaded from PlayerPrefs for the active car, or black when the car index is -1.
	/// Update paints them onto the parts at the end of every frame.
	/// </summary>
	private object bodyColor;

	private object centerlineColor;

	private object detailsColor;

	/// <summary>
	/// Working copies taken from the materials after each slider edit or randomization. Update
	/// treats them as the newest values and writes any that differ from the stored ones into
	/// PlayerPrefs.
	/// </summary>
	private object bodyColor0;

	private object centerlineColor0;

	private object detailsColor0;

	/// <summary>
	/// Car index read from the "pasaCar" property. The values 0, 1 and 2 select the PlayerPrefs key
	/// suffix, and -1 selects black.
	/// </summary>
	private object activeCar;

	/// <summary>
	/// Component named "PasaSeleccionCar" on the "PasaVariables" object, polled every frame for the
	/// car index.
	/// </summary>
	private object selecScript;

	/// <summary>
	/// Car index from the previous frame, used to detect when the selection changes.
	/// </summary>
	private object tempCar;

	/// <summary>
	/// Set to true by the COLORIZE button and cleared by Update after it reloads the freshly saved
	/// random colours. It starts as null, which compares unequal to true.
	/// </summary>
	private object colorize;

	/// <summary>
	/// Resolves the car index, loads and paints that car's saved colours, then snapshots the
	/// painted colours as the working copies. It must run before OnGUI reads Parts and before
	/// Update compares against bodyColor0 and its siblings.
	/// </summary>
	public void Start()
	{
		activePart = -1;
		// Assumes the scene holds an object named "PasaVariables" that carries a
		// "PasaSeleccionCar" component.
		GameObject pasarela = GameObject.Find("PasaVariables");
		selecScript = pasarela.GetComponent("PasaSeleccionCar");
		// Read by name at run time, so the value is a boxed object and is compared below with
		// EqualityOperator.
		activeCar = RuntimeServices.GetProperty(selecScript, "pasaCar");
		// Each object's position in this array decides which region colour it receives.
		Parts = GameObject.FindGameObjectsWithTag("Color");
		// Each key is a prefix, a channel letter and the car index; for example, the green channel
		// of car 1's body is "bodyColorG1". PlayerPrefs.GetFloat returns 0 for a missing key, so a
		// car that has never been painted loads as black.
		if (RuntimeServices.EqualityOperator(activeCar, 0))
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR0"), PlayerPrefs.GetFloat("bodyColorG0"), PlayerPrefs.GetFloat("bodyColorB0"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR0"), PlayerPrefs.GetFloat("centerColorG0"), PlayerPrefs.GetFloat("centerColorB0"));
			detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR0"), PlayerPrefs.GetFloat("detailColorG0"), PlayerPrefs.GetFloat("detailColorB0"));
		}
		else if (RuntimeServices.EqualityOperator(activeCar, 1))
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR1"), PlayerPrefs.GetFloat("bodyColorG1"), PlayerPrefs.GetFloat("bodyColorB1"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR1"), PlayerPrefs.GetFloat("centerColorG1"), PlayerPrefs.GetFloat("centerColorB1"));
			detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR1"), PlayerPrefs.GetFloat("detailColorG1"), PlayerPrefs.GetFloat("detailColorB1"));
		}
		else if (RuntimeServices.EqualityOperator(activeCar, 2))
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR2"), PlayerPrefs.GetFloat("bodyColorG2"), PlayerPrefs.GetFloat("bodyColorB2"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR2"), PlayerPrefs.GetFloat("centerColorG2"), PlayerPrefs.GetFloat("centerColorB2"));
			detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR2"), PlayerPrefs.GetFloat("detailColorG2"), PlayerPrefs.GetFloat("detailColorB2"));
		}
		// new Color(r, g, b) sets alpha to 1, so every painted colour is opaque.
		Parts[0].renderer.material.color = (Color)bodyColor;
		Parts[1].renderer.material.color = (Color)centerlineColor;
		Parts[2].renderer.material.color = (Color)detailsColor;
		// Starting at 2 gives every extra tagged object the details colour. With five tagged
		// objects, indices 2, 3 and 4 all get detailsColor.
		for (int i = 2; i < Parts.Length; i++)
		{
			Parts[i].renderer.material.color = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor, "b")));
		}
		// Taken after painting, so the working copies equal the stored colours and the first save
		// pass finds nothing to write.
		bodyColor0 = Parts[0].renderer.material.color;
		centerlineColor0 = Parts[1].renderer.material.color;
		detailsColor0 = Parts[2].renderer.material.color;
	}

	/// <summary>
	/// Runs once per frame. It reloads colours when the car changes or a COLORIZE is pending, saves
	/// any edited region for the active car while a region is selected, then repaints all tagged
	/// parts from bodyColor, centerlineColor and detailsColor.
	/// </summary>
	public void Update()
	{
		// Holds last frame's index before the fresh read below, so the comparison can see a
		// change.
		tempCar = activeCar;
		// Polled every frame, so a car chosen elsewhere takes effect here on the next frame.
		activeCar = RuntimeServices.GetProperty(selecScript, "pasaCar");
		// Reloads when the car switched or when COLORIZE just wrote new values. Clearing
		// activePart here keeps the save branch below from writing working copies that still hold
		// the previous car's colours under the new car's keys.
		if (!RuntimeServices.EqualityOperator(tempCar, activeCar) || RuntimeServices.EqualityOperator(colorize, true))
		{
			if (RuntimeServices.EqualityOperator(activeCar, 0))
			{
				// Same key pattern as in Start, with the suffix chosen by the car index.
				bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR0"), PlayerPrefs.GetFloat("bodyColorG0"), PlayerPrefs.GetFloat("bodyColorB0"));
				centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR0"), PlayerPrefs.GetFloat("centerColorG0"), PlayerPrefs.GetFloat("centerColorB0"));
				detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR0"), PlayerPrefs.GetFloat("detailColorG0"), PlayerPrefs.GetFloat("detailColorB0"));
			}
			else if (RuntimeServices.EqualityOperator(activeCar, 1))
			{
				bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR1"), PlayerPrefs.GetFloat("bodyColorG1"), PlayerPrefs.GetFloat("bodyColorB1"));
				centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR1"), PlayerPrefs.GetFloat("centerColorG1"), PlayerPrefs.GetFloat("centerColorB1"));
				detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR1"), PlayerPrefs.GetFloat("detailColorG1"), PlayerPrefs.GetFloat("detailColorB1"));
			}
			else if (RuntimeServices.EqualityOperator(activeCar, 2))
			{
				bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR2"), PlayerPrefs.GetFloat("bodyColorG2"), PlayerPrefs.GetFloat("bodyColorB2"));
				centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR2"), PlayerPrefs.GetFloat("centerColorG2"), PlayerPrefs.GetFloat("centerColorB2"));
				detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR2"), PlayerPrefs.GetFloat("detailColorG2"), PlayerPrefs.GetFloat("detailColorB2"));
			}
			else if (RuntimeServices.EqualityOperator(activeCar, -1))
			{
				// Index -1 paints every region black, and no PlayerPrefs keys are read for it.
				bodyColor = new Color(0f, 0f, 0f);
				centerlineColor = new Color(0f, 0f, 0f);
				detailsColor = new Color(0f, 0f, 0f);
			}
			colorize = false;
			activePart = -1;
		}
		tempCar = activeCar;
		// Save branch, run only while a region is selected. It reloads the car's stored colours,
		// and for each region whose stored RGB differs from the working copy it overwrites the
		// three channel keys and repaints that part. Each working copy is rebuilt from r, g and b
		// with alpha 1, so only the RGB channels decide equality.
		if (RuntimeServices.EqualityOperator(activeCar, 0) && !RuntimeServices.EqualityOperator(activePart, -1))
		{
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR0"), PlayerPrefs.GetFloat("bodyColorG0"), PlayerPrefs.GetFloat("bodyColorB0"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR0"), PlayerPrefs.GetFloat("centerColorG0"), PlayerPrefs.GetFloat("centerColorB0"));
			detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR0"), PlayerPrefs.GetFloat("detailColorG0"), PlayerPrefs.GetFloat("detailColorB0"));
			// Example: the stored body red is 0.2 and the slider moved it to 0.5. The colours
			// differ, so bodyColorR0 becomes 0.5, and green and blue are rewritten with their
			// unchanged values.
			if (!RuntimeServices.EqualityOperator(bodyColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("bodyColorR0");
				PlayerPrefs.SetFloat("bodyColorR0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")));
				PlayerPrefs.DeleteKey("bodyColorG0");
				PlayerPrefs.SetFloat("bodyColorG0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")));
				PlayerPrefs.DeleteKey("bodyColorB0");
				PlayerPrefs.SetFloat("bodyColorB0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
				// Makes the field match what was just saved, so the repaint at the end of Update
				// keeps the edit instead of the older stored colour.
				bodyColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
				Parts[0].renderer.material.color = (Color)bodyColor;
			}
			if (!RuntimeServices.EqualityOperator(centerlineColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("centerColorR0");
				PlayerPrefs.SetFloat("centerColorR0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")));
				PlayerPrefs.DeleteKey("centerColorG0");
				PlayerPrefs.SetFloat("centerColorG0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")));
				PlayerPrefs.DeleteKey("centerColorB0");
				PlayerPrefs.SetFloat("centerColorB0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
				centerlineColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
				Parts[1].renderer.material.color = (Color)centerlineColor;
			}
			if (!RuntimeServices.EqualityOperator(detailsColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("detailColorR0");
				PlayerPrefs.SetFloat("detailColorR0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")));
				PlayerPrefs.DeleteKey("detailColorG0");
				PlayerPrefs.SetFloat("detailColorG0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")));
				PlayerPrefs.DeleteKey("detailColorB0");
				PlayerPrefs.SetFloat("detailColorB0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
				detailsColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
				Parts[2].renderer.material.color = (Color)detailsColor;
			}
		}
		else if (RuntimeServices.EqualityOperator(activeCar, 1) && !RuntimeServices.EqualityOperator(activePart, -1))
		{
			// Same save steps as for car 0, using keys that end in 1.
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR1"), PlayerPrefs.GetFloat("bodyColorG1"), PlayerPrefs.GetFloat("bodyColorB1"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR1"), PlayerPrefs.GetFloat("centerColorG1"), PlayerPrefs.GetFloat("centerColorB1"));
			detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR1"), PlayerPrefs.GetFloat("detailColorG1"), PlayerPrefs.GetFloat("detailColorB1"));
			if (!RuntimeServices.EqualityOperator(bodyColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("bodyColorR1");
				PlayerPrefs.SetFloat("bodyColorR1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")));
				PlayerPrefs.DeleteKey("bodyColorG1");
				PlayerPrefs.SetFloat("bodyColorG1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")));
				PlayerPrefs.DeleteKey("bodyColorB1");
				PlayerPrefs.SetFloat("bodyColorB1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
				bodyColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
				Parts[0].renderer.material.color = (Color)bodyColor;
			}
			if (!RuntimeServices.EqualityOperator(centerlineColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("centerColorR1");
				PlayerPrefs.SetFloat("centerColorR1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")));
				PlayerPrefs.DeleteKey("centerColorG1");
				PlayerPrefs.SetFloat("centerColorG1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")));
				PlayerPrefs.DeleteKey("centerColorB1");
				PlayerPrefs.SetFloat("centerColorB1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
				centerlineColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
				Parts[1].renderer.material.color = (Color)centerlineColor;
			}
			if (!RuntimeServices.EqualityOperator(detailsColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("detailColorR1");
				PlayerPrefs.SetFloat("detailColorR1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")));
				PlayerPrefs.DeleteKey("detailColorG1");
				PlayerPrefs.SetFloat("detailColorG1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")));
				PlayerPrefs.DeleteKey("detailColorB1");
				PlayerPrefs.SetFloat("detailColorB1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
				detailsColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
				Parts[2].renderer.material.color = (Color)detailsColor;
			}
		}
		else if (RuntimeServices.EqualityOperator(activeCar, 2) && !RuntimeServices.EqualityOperator(activePart, -1))
		{
			// Same save steps as for car 0, using keys that end in 2.
			bodyColor = new Color(PlayerPrefs.GetFloat("bodyColorR2"), PlayerPrefs.GetFloat("bodyColorG2"), PlayerPrefs.GetFloat("bodyColorB2"));
			centerlineColor = new Color(PlayerPrefs.GetFloat("centerColorR2"), PlayerPrefs.GetFloat("centerColorG2"), PlayerPrefs.GetFloat("centerColorB2"));
			detailsColor = new Color(PlayerPrefs.GetFloat("detailColorR2"), PlayerPrefs.GetFloat("detailColorG2"), PlayerPrefs.GetFloat("detailColorB2"));
			if (!RuntimeServices.EqualityOperator(bodyColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("bodyColorR2");
				PlayerPrefs.SetFloat("bodyColorR2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")));
				PlayerPrefs.DeleteKey("bodyColorG2");
				PlayerPrefs.SetFloat("bodyColorG2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")));
				PlayerPrefs.DeleteKey("bodyColorB2");
				PlayerPrefs.SetFloat("bodyColorB2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
				bodyColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
				Parts[0].renderer.material.color = (Color)bodyColor;
			}
			if (!RuntimeServices.EqualityOperator(centerlineColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("centerColorR2");
				PlayerPrefs.SetFloat("centerColorR2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")));
				PlayerPrefs.DeleteKey("centerColorG2");
				PlayerPrefs.SetFloat("centerColorG2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")));
				PlayerPrefs.DeleteKey("centerColorB2");
				PlayerPrefs.SetFloat("centerColorB2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
				centerlineColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
				Parts[1].renderer.material.color = (Color)centerlineColor;
			}
			if (!RuntimeServices.EqualityOperator(detailsColor, new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")))))
			{
				PlayerPrefs.DeleteKey("detailColorR2");
				PlayerPrefs.SetFloat("detailColorR2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")));
				PlayerPrefs.DeleteKey("detailColorG2");
				PlayerPrefs.SetFloat("detailColorG2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")));
				PlayerPrefs.DeleteKey("detailColorB2");
				PlayerPrefs.SetFloat("detailColorB2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
				detailsColor = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
				Parts[2].renderer.material.color = (Color)detailsColor;
			}
		}
		// The search runs again every frame, so tagged objects that appear later also get painted.
		// It needs at least three tagged objects, because indices 0 to 2 are used directly.
		Parts = GameObject.FindGameObjectsWithTag("Color");
		Parts[0].renderer.material.color = (Color)bodyColor;
		Parts[1].renderer.material.color = (Color)centerlineColor;
		Parts[2].renderer.material.color = (Color)detailsColor;
		// Index 2 and every later index share the details colour.
		for (int i = 2; i < Parts.Length; i++)
		{
			Parts[i].renderer.material.color = new Color(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor, "r")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor, "g")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor, "b")));
		}
	}

	/// <summary>
	/// Draws the paint panel: region buttons with a highlighted label for the selected one, the
	/// COLORIZE button and three sliders. The sliders are seeded from the selected part's material,
	/// and their result goes straight back to that material and into the working copies that Update
	/// saves. Unity can call this several times per frame, once per GUI event.
	/// </summary>
	public void OnGUI()
	{
		GUI.skin = Skin;
		// Three empty boxes form backgrounds: one centred behind the sliders, one behind the
		// region buttons and one behind COLORIZE. The centred box starts at width/2 - 150, which
		// is x = 490 on a 1280-wide screen.
		GUI.Box(new Rect(Screen.width / 2 - 150, 90f, 300f, 70f), string.Empty);
		GUI.Box(new Rect(5f, 155f, 110f, 100f), string.Empty);
		GUI.Box(new Rect(5f, 290f, 110f, 70f), string.Empty);
		// Hint text centred near the bottom, 100 pixels above the lower edge.
		GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height - 100, 300f, 50f), "Select part to paint in the left menu\nor click COLORIZE for random colors\nUse sliders to set color selectively", "SimpleText3");
		GUI.Label(new Rect(5f, 155f, 100f, 32f), "Select Part", "SimpleText");
		// The else-if chain lets at most one region be chosen per GUI event.
		if (GUI.Button(new Rect(0f, 175f, 100f, 32f), "BODY", "SimpleText"))
		{
			activePart = 0;
		}
		else if (GUI.Button(new Rect(0f, 200f, 100f, 32f), "CENTERLINE", "SimpleText"))
		{
			activePart = 1;
		}
		else if (GUI.Button(new Rect(0f, 225f, 100f, 32f), "DETAILS", "SimpleText"))
		{
			activePart = 2;
		}
		// Redraws the selected region's name in the "SimpleText2" style at its button's position
		// to mark the current choice.
		if (RuntimeServices.EqualityOperator(activePart, 0))
		{
			GUI.Label(new Rect(0f, 175f, 100f, 32f), "BODY", "SimpleText2");
		}
		else if (RuntimeServices.EqualityOperator(activePart, 1))
		{
			GUI.Label(new Rect(0f, 200f, 100f, 32f), "CENTERLINE", "SimpleText2");
		}
		else if (RuntimeServices.EqualityOperator(activePart, 2))
		{
			GUI.Label(new Rect(0f, 225f, 100f, 32f), "DETAILS", "SimpleText2");
		}
		// Randomizes and saves right away. The flag makes the next Update reload those saved
		// values and clear the selection.
		if (GUI.Button(new Rect(0f, 300f, 100f, 25f), "COLORIZE", "SimpleText"))
		{
			colorize = true;
			randomColors();
		}
		// The selected part's current colour seeds the sliders. With activePart at -1,
		// NormalizeArrayIndex counts the negative index from the end of the array, so the sliders
		// show the last part. Nothing is written in that case because of the check further down.
		Color color = Parts[RuntimeServices.NormalizeArrayIndex(Parts, RuntimeServices.UnboxInt32(activePart))].renderer.material.color;
		paintColorRed = color.r;
		paintColorGreen = color.g;
		paintColorBlue = color.b;
		// The slider is placed from the screen centre, at x = 616 on a 1280-wide screen, and its
		// value stays within 0..1.
		paintColorRed = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 24, 100f, 128f, 15f), paintColorRed, 0f, 1f);
		// The label shows the channel on a 0..10 scale, so 0.73 becomes 7.3 and rounds to 7.
		GUI.Label(new Rect(240f, 84f, 30f, 50f), "Red: " + Mathf.Round(paintColorRed * 10f).ToString(), "SimpleText");
		paintColorGreen = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 24, 120f, 128f, 15f), paintColorGreen, 0f, 1f);
		GUI.Label(new Rect(240f, 102f, 30f, 50f), "Green: " + Mathf.Round(paintColorGreen * 10f).ToString(), "SimpleText");
		paintColorBlue = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 24, 140f, 128f, 15f), paintColorBlue, 0f, 1f);
		GUI.Label(new Rect(240f, 120f, 30f, 50f), "Blue: " + Mathf.Round(paintColorBlue * 10f).ToString(), "SimpleText");
		// Writes only when a region is selected. After the write, the details colour is copied to
		// every later part, and all three working copies are refreshed so the next Update can save
		// them.
		if (!RuntimeServices.EqualityOperator(activePart, -1))
		{
			Parts[RuntimeServices.NormalizeArrayIndex(Parts, RuntimeServices.UnboxInt32(activePart))].renderer.material.color = new Color(paintColorRed, paintColorGreen, paintColorBlue);
			// Read after the write above, so a details edit on index 2 reaches the extra parts in
			// the same pass.
			Color color2 = Parts[2].renderer.material.color;
			for (int i = 2; i < Parts.Length; i++)
			{
				Parts[i].renderer.material.color = new Color(color2.r, color2.g, color2.b);
			}
			// Update compares these snapshots with PlayerPrefs and saves them.
			bodyColor0 = Parts[0].renderer.material.color;
			centerlineColor0 = Parts[1].renderer.material.color;
			detailsColor0 = Parts[2].renderer.material.color;
		}
	}

	/// <summary>
	/// Gives the first three parts random RGB values, spreads the details colour, refreshes the
	/// working copies and writes all nine channels under the active car's keys. When the car index
	/// is not 0, 1 or 2, the parts are still recoloured but nothing is saved.
	/// </summary>
	public void randomColors()
	{
		Parts = GameObject.FindGameObjectsWithTag("Color");
		// Random.Range with float bounds returns a value from 0 to 1 inclusive. A separate value
		// is drawn for each channel of each of the three regions.
		for (int i = 0; i < 3; i++)
		{
			paintColorRed = UnityEngine.Random.Range(0f, 1f);
			paintColorGreen = UnityEngine.Random.Range(0f, 1f);
			paintColorBlue = UnityEngine.Random.Range(0f, 1f);
			Parts[i].renderer.material.color = new Color(paintColorRed, paintColorGreen, paintColorBlue);
		}
		// Same spreading as in OnGUI: index 2 and every later part share the details colour.
		Color color = Parts[2].renderer.material.color;
		for (int j = 2; j < Parts.Length; j++)
		{
			Parts[j].renderer.material.color = new Color(color.r, color.g, color.b);
		}
		// Refreshed before saving, so the keys written below hold exactly the colours now on
		// screen.
		bodyColor0 = Parts[0].renderer.material.color;
		centerlineColor0 = Parts[1].renderer.material.color;
		detailsColor0 = Parts[2].renderer.material.color;
		// Keys follow the same pattern as in Start; for example, "detailColorB2" holds the blue
		// channel of car 2's details.
		if (RuntimeServices.EqualityOperator(activeCar, 0))
		{
			PlayerPrefs.DeleteKey("bodyColorR0");
			PlayerPrefs.SetFloat("bodyColorR0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")));
			PlayerPrefs.DeleteKey("bodyColorG0");
			PlayerPrefs.SetFloat("bodyColorG0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")));
			PlayerPrefs.DeleteKey("bodyColorB0");
			PlayerPrefs.SetFloat("bodyColorB0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
			PlayerPrefs.DeleteKey("centerColorR0");
			PlayerPrefs.SetFloat("centerColorR0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")));
			PlayerPrefs.DeleteKey("centerColorG0");
			PlayerPrefs.SetFloat("centerColorG0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")));
			PlayerPrefs.DeleteKey("centerColorB0");
			PlayerPrefs.SetFloat("centerColorB0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
			PlayerPrefs.DeleteKey("detailColorR0");
			PlayerPrefs.SetFloat("detailColorR0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")));
			PlayerPrefs.DeleteKey("detailColorG0");
			PlayerPrefs.SetFloat("detailColorG0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")));
			PlayerPrefs.DeleteKey("detailColorB0");
			PlayerPrefs.SetFloat("detailColorB0", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
		}
		else if (RuntimeServices.EqualityOperator(activeCar, 1))
		{
			PlayerPrefs.DeleteKey("bodyColorR1");
			PlayerPrefs.SetFloat("bodyColorR1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")));
			PlayerPrefs.DeleteKey("bodyColorG1");
			PlayerPrefs.SetFloat("bodyColorG1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")));
			PlayerPrefs.DeleteKey("bodyColorB1");
			PlayerPrefs.SetFloat("bodyColorB1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
			PlayerPrefs.DeleteKey("centerColorR1");
			PlayerPrefs.SetFloat("centerColorR1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")));
			PlayerPrefs.DeleteKey("centerColorG1");
			PlayerPrefs.SetFloat("centerColorG1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")));
			PlayerPrefs.DeleteKey("centerColorB1");
			PlayerPrefs.SetFloat("centerColorB1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
			PlayerPrefs.DeleteKey("detailColorR1");
			PlayerPrefs.SetFloat("detailColorR1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")));
			PlayerPrefs.DeleteKey("detailColorG1");
			PlayerPrefs.SetFloat("detailColorG1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")));
			PlayerPrefs.DeleteKey("detailColorB1");
			PlayerPrefs.SetFloat("detailColorB1", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
		}
		else if (RuntimeServices.EqualityOperator(activeCar, 2))
		{
			PlayerPrefs.DeleteKey("bodyColorR2");
			PlayerPrefs.SetFloat("bodyColorR2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "r")));
			PlayerPrefs.DeleteKey("bodyColorG2");
			PlayerPrefs.SetFloat("bodyColorG2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "g")));
			PlayerPrefs.DeleteKey("bodyColorB2");
			PlayerPrefs.SetFloat("bodyColorB2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(bodyColor0, "b")));
			PlayerPrefs.DeleteKey("centerColorR2");
			PlayerPrefs.SetFloat("centerColorR2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "r")));
			PlayerPrefs.DeleteKey("centerColorG2");
			PlayerPrefs.SetFloat("centerColorG2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "g")));
			PlayerPrefs.DeleteKey("centerColorB2");
			PlayerPrefs.SetFloat("centerColorB2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(centerlineColor0, "b")));
			PlayerPrefs.DeleteKey("detailColorR2");
			PlayerPrefs.SetFloat("detailColorR2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "r")));
			PlayerPrefs.DeleteKey("detailColorG2");
			PlayerPrefs.SetFloat("detailColorG2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "g")));
			PlayerPrefs.DeleteKey("detailColorB2");
			PlayerPrefs.SetFloat("detailColorB2", RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(detailsColor0, "b")));
		}
	}

	public void Main()
	{
	}
}
