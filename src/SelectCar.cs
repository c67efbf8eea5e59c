/*
 * Drives the car-choice screen. Start reads the chosen track, car and performance level from the
 * PasaSeleccionCar component on the PasaVariables object, and sets the Luz Solar light to vertex
 * or pixel lighting. Every frame, Update picks the level to load as track + 4 and swaps shaders on
 * rendered objects according to performance. OnGUI shows streaming progress for that level until
 * it can be loaded. It then plays a ready sound once and offers a continue button that sends the
 * car choice to PasaVariables and loads the level.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SelectCar : MonoBehaviour
{
    public GUISkin Skin;

    private object carExpo;

    private object activeCar;

    private object mensajes;

    private object mensaje;

    private object nextLevel;

    public GameObject pasarela;

    private object availableTrack;

    private object availableCar;

    private object availableCar2;

    private int soundPlayed;

    private bool factorRotacion;

    public GameObject loadedSound;

    private object actualRotation;

    private object performance;

    private GameObject ActualLight;

    private GameObject[] allObjects;

    public SelectCar()
    {
        soundPlayed = 0;
        factorRotacion = false;
    }

    public void Start()
    {
        pasarela = GameObject.Find("PasaVariables");
        object pasaScript = pasarela.GetComponent("PasaSeleccionCar");
        availableTrack = RuntimeServices.GetProperty(pasaScript, "pasaTrack");
        availableCar = PlayerPrefs.GetInt("PlayerCar");
        activeCar = RuntimeServices.GetProperty(pasaScript, "pasaCar");
        // availableCar2 is the car index passed on; it starts at 0, and the checks against -1
        // below accept any value above -1 as a choice.
        availableCar2 = 0;
        performance = RuntimeServices.GetProperty(pasaScript, "performance");
        ActualLight = GameObject.Find("Luz Solar");
        // performance 0 forces vertex lighting and 1 forces pixel lighting; other values leave the
        // light's render mode unchanged.
        if (RuntimeServices.EqualityOperator(performance, 0))
            ActualLight.light.renderMode = LightRenderMode.ForceVertex;
        else if (RuntimeServices.EqualityOperator(performance, 1))
            ActualLight.light.renderMode = LightRenderMode.ForcePixel;
    }

    public void Update()
    {
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", availableCar2, -1)))
            nextLevel = RuntimeServices.InvokeBinaryOperator("op_Addition", availableTrack, 4);
        // Every GameObject in the scene is fetched and scanned on each frame.
        allObjects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        var index = 0;
        while (index < allObjects.Length)
        {
            // Objects without a renderer are skipped, and only materials using Reflective/Specular
            // are touched. At performance 0 they become Specular, which also takes them out of
            // later passes; other levels reassign the same shader.
            if (allObjects[index].renderer != null)
                if (allObjects[index].renderer.material.shader == Shader.Find("Reflective/Specular"))
                    if (RuntimeServices.EqualityOperator(performance, 0))
                        allObjects[index].renderer.material.shader = Shader.Find("Specular");
                    else
                        allObjects[index].renderer.material.shader = Shader.Find("Reflective/Specular");
            index++;
        }
    }

    public void OnGUI()
    {
        GUI.skin = Skin;
        // nextLevel is recomputed here too, so the GUI always uses the same track + 4 value as
        // Update.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", availableCar2, -1)))
            nextLevel = RuntimeServices.InvokeBinaryOperator("op_Addition", availableTrack, 4);
        if (RuntimeServices.ToBool(RuntimeServices.Invoke(typeof(Application), "CanStreamedLevelBeLoaded", new object[]
        {
            nextLevel
        })))
        {
            // soundPlayed latches after the first ready frame, so the sound starts at most once
            // per screen instance.
            if (soundPlayed == 0)
            {
                if (!loadedSound.audio.isPlaying) loadedSound.audio.Play();
                soundPlayed = 1;
            }

            if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 50, 400, 50), "continue") && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", availableCar2, -1)))
            {
                if (pasarela != null)
                    pasarela.BroadcastMessage("SetSelectCar", availableCar2);
                // LoadLevel receives the boxed nextLevel through the runtime, so the track + 4
                // index picks the scene.
                UnityRuntimeServices.Invoke(typeof(Application), "LoadLevel", new object[]
                {
                    nextLevel
                }, typeof(MonoBehaviour));
            }
        }
        else
        {
            GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height - 70, 400, 50), "loading", "Loading");
            // Stream progress is a 0..1 fraction scaled to a whole percent; for example 0.437
            // becomes 44.
            var progress = Mathf.Round(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.Invoke(typeof(Application), "GetStreamProgressForLevel", new object[]
            {
                nextLevel
            }), 100)));
            var progressText = progress.ToString();
            GUI.Box(new Rect(Screen.width / 2 - 30, Screen.height - 30, 60, 25), progressText, "label3");
        }
    }

    public void Main()
    {
    }
}
