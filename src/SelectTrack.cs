/*
 * Runs the track-choice screen. Start reads the PlayerTrack preference, plus the performance level
 * and current track from the PasaSeleccionCar component on PasaVariables. OnGUI offers a back
 * button to scene 1 and shows streaming progress for nextLevel until it can be loaded. It then
 * plays a ready sound once and lets continue send the track to PasaVariables and load nextLevel.
 * FormatTime turns a time in seconds into minutes:seconds:tenths text.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SelectTrack : MonoBehaviour
{
    public GUISkin Skin;

    public int nextLevel;

    public GameObject pasarela;

    private object availableTrack;

    private object availableTrack2;

    private object activeTrack;

    private object mensajes;

    private object mensaje;

    private object nivelCargado;

    private object performance;

    private GameObject ActualLight;

    private object selecScript;

    private int soundPlayed;

    public GameObject loadedSound;

    public SelectTrack()
    {
        soundPlayed = 0;
    }

    public void Start()
    {
        pasarela = GameObject.Find("PasaVariables");
        availableTrack = PlayerPrefs.GetInt("PlayerTrack");
        selecScript = pasarela.GetComponent("PasaSeleccionCar");
        performance = RuntimeServices.GetProperty(selecScript, "performance");
        activeTrack = RuntimeServices.GetProperty(selecScript, "pasaTrack");
        // The track passed on starts as the one already stored, so continuing without a change
        // keeps it.
        availableTrack2 = activeTrack;
    }

    public void Update()
    {
    }

    public void OnGUI()
    {
        GUI.skin = Skin;
        // Back is drawn before the streaming check, so it works while the level is still loading.
        if (GUI.Button(new Rect(50, Screen.height - 50, 50, 50), "back", "button2"))
            Application.LoadLevel(1);
        if (Application.CanStreamedLevelBeLoaded(nextLevel))
        {
            if (soundPlayed == 0)
            {
                if (!loadedSound.audio.isPlaying) loadedSound.audio.Play();
                soundPlayed = 1;
            }

            if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 50, 400, 50), "continue"))
            {
                // Continue does nothing unless the track index is above -1.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", availableTrack2, -1)))
                {
                    pasarela.BroadcastMessage("SetSelectTrack", availableTrack2);
                    Application.LoadLevel(nextLevel);
                }
            }
        }
        else
        {
            GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height - 70, 400, 50), "loading", "Loading");
            var progress = (Mathf.Round(Application.GetStreamProgressForLevel(nextLevel) * 100));
            var progressText = progress.ToString();
            GUI.Box(new Rect(Screen.width / 2 - 30, Screen.height - 30, 60, 25), progressText, "label3");
        }
    }

    /// <summary>
    /// For time 125: minutes 2, seconds 5, scaled 1250, tenths 0, giving "2:5:0"; seconds are not
    /// zero-padded.
    /// </summary>
    public string FormatTime(object time)
    {
        var totalSeconds = (int)RuntimeServices.UnboxSingle(time);
        var minutes = totalSeconds / 60;
        var seconds = totalSeconds % 60;
        var scaled = (int)RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", time, 10));
        var tenths = scaled % 10;
        var text = minutes.ToString() + ":";
        text = text + seconds.ToString();
        text = text + ":" + tenths.ToString();
        return text;
    }

    public void Main()
    {
    }
}
