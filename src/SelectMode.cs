/*
 * Shows the mode screen: a player name field loaded from and saved to PlayerPrefs, the stored
 * points, a mode choice, and streaming progress for nextLevel. Start finds PasaVariables and its
 * PasaSeleccionCar component, and Update copies that component's performance value every frame.
 * The continue button appears only once nextLevel can be loaded and performance is non-null.
 * Pressing it broadcasts the mode to PasaVariables. Then, if the name is not empty, it stores the
 * name and loads nextLevel for mode 1 or scene 7 for mode 0.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SelectMode : MonoBehaviour
{
    public object modes;

    public GUISkin Skin;

    private object activeMode;

    private object mensajes;

    public int nextLevel;

    public GameObject pasarela;

    public GUIText ModeText;

    public object prefs;

    public object playerName;

    public object points;

    public object availableCar;

    private bool noname;

    public GameObject loadedSound;

    private int soundPlayed;

    private object performance;

    private GameObject ActualLight;

    private object selecScript;

    private object Test;

    private bool passTest;

    public SelectMode()
    {
        noname = false;
        soundPlayed = 0;
        passTest = false;
    }

    public void Start()
    {
        pasarela = GameObject.Find("PasaVariables");
        mensajes = new UnityScript.Lang.Array(new object[]
        {
            "Easy",
            "Medium",
            "Pro",
            "Press RETURN to Start"
        });
        // Mode 1 is the instant race and is the default selection.
        activeMode = 1;
        availableCar = PlayerPrefs.GetInt("PlayerCar");
        points = PlayerPrefs.GetInt("PlayerPoints");
        playerName = PlayerPrefs.GetString("playerName");
        // Points are displayed as text, so the stored int is converted to a string once here.
        points = points.ToString();
        selecScript = pasarela.GetComponent("PasaSeleccionCar");
        Test = GameObject.Find("Test");
    }

    public void Update()
    {
        performance = RuntimeServices.GetProperty(selecScript, "performance");
    }

    public void OnGUI()
    {
        GUI.skin = Skin;
        GUI.Label(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 100, 150, 60), "Player Name");
        // The field caps the name at 10 characters and returns the edited text on each GUI pass,
        // so playerName always holds what is typed.
        playerName = GUI.TextField(new Rect(Screen.width / 2 + 10, Screen.height / 2 - 90, 150, 30), (string) RuntimeServices.Coerce(playerName, typeof(string)), 10);
        GUI.Label(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 60, 150, 60), "Points");
        UnityRuntimeServices.Invoke(typeof(GUI), "Box", new object[]
        {
            new Rect(Screen.width / 2 + 10, Screen.height / 2 - 50, 150, 30),
            points
        }, typeof(MonoBehaviour));
        GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height / 2, 150, 60), "Select Mode", "label2");
        if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 70, 400, 30), "Instant Race", "label4")) activeMode = 1;
        // The bracketed label marks the selected mode; for any other mode, a demo label is drawn
        // 30 pixels higher.
        if (RuntimeServices.EqualityOperator(activeMode, 1))
            GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 70, 400, 30), "[ Instant Race ]", "label3");
        else
            GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 40, 400, 30), "[ demo ]", "label3");
        // passTest is read from a GraphicTest component on the object named Test on every GUI
        // pass.
        passTest = RuntimeServices.UnboxBoolean(RuntimeServices.GetProperty(RuntimeServices.Invoke(Test, "GetComponent", new object[]
        {
            "GraphicTest"
        }), "passTest"));
        if (Application.CanStreamedLevelBeLoaded(nextLevel))
        {
            // performance stays null until the first Update copies it, so the button waits at
            // least that long.
            if (!RuntimeServices.EqualityOperator(performance, null))
            {
                if (soundPlayed == 0)
                {
                    if (!loadedSound.audio.isPlaying) loadedSound.audio.Play();
                    soundPlayed = 1;
                }

                if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 50, 400, 50), "continue"))
                {
                    // The mode is broadcast before the name check, so PasaVariables records it
                    // even when no level is loaded.
                    pasarela.BroadcastMessage("SetSelectMode", activeMode);
                    // An empty name sets noname, which keeps the warning below on screen for the
                    // rest of this screen's life.
                    if (RuntimeServices.EqualityOperator(playerName, string.Empty))
                        noname = true;
                    else
                    {
                        // The old key is removed before the new name is written under the same
                        // key.
                        PlayerPrefs.DeleteKey("playerName");
                        PlayerPrefs.SetString("playerName", (string) RuntimeServices.Coerce(playerName, typeof(string)));
                        if (RuntimeServices.EqualityOperator(activeMode, 1))
                            Application.LoadLevel(nextLevel);
                        else if (RuntimeServices.EqualityOperator(activeMode, 0)) Application.LoadLevel(7);
                    }
                }
            }
        }
        else
        {
            GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height - 70, 400, 50), "loading", "loading");
            // Progress is shown as a whole percent; for example 0.25 becomes 25.
            var progress = (Mathf.Round(Application.GetStreamProgressForLevel(nextLevel) * 100));
            var progressText = progress.ToString();
            GUI.Box(new Rect(Screen.width / 2 - 30, Screen.height - 30, 60, 25), progressText, "label3");
        }

        if (noname)
            GUI.Box(new Rect(Screen.width / 2 - 150, Screen.height - 100, 300, 30), "Player name needed");
    }

    public void Main()
    {
    }
}
