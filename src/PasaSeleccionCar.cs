/*
 * Holds the menu choices (car, track, direction, mode, driver) in plain fields that the selection
 * screens fill by broadcasting SetSelect messages, and adds up points passed to SetPoints. Start
 * zeroes the running points, reads Points from an InitPrefs component on the same object, and
 * resets track and car to 0. Every frame, Update refreshes performance from PlayerPrefs and
 * derives totalLaps from pasaCar. When an object named ExpoScripts with a PaintScript is present,
 * Update also copies its three paint colours.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PasaSeleccionCar : MonoBehaviour
{
    public int pasaCar;

    public int pasaTrack;

    public int pasaDirection;

    public int pasaMode;

    private object pasaDriver;

    private object tempPoints;

    private object GlobalPoints;

    public int totalLaps;

    public int performance;

    public object bodyColor;

    public object centerlineColor;

    public object detailsColor;

    private object expoObject;

    public void SetSelectCar(object pasaSelectCar)
    {
        // UnboxInt32 expects the message argument to be a boxed int.
        pasaCar = RuntimeServices.UnboxInt32(pasaSelectCar);
    }

    public void SetSelectTrack(object pasaSelectTrack)
    {
        pasaTrack = RuntimeServices.UnboxInt32(pasaSelectTrack);
    }

    public void SetSelectDirection(object pasaSelectDirection)
    {
        pasaDirection = RuntimeServices.UnboxInt32(pasaSelectDirection);
    }

    public void SetSelectMode(object pasaSelectMode)
    {
        pasaMode = RuntimeServices.UnboxInt32(pasaSelectMode);
    }

    public void SetSelectDriver(object pasaSelectDriver)
    {
        pasaDriver = pasaSelectDriver;
    }

    public void SetPoints(object getTempPoints)
    {
        // Points are added through the runtime's dynamic operator, so tempPoints must already be a
        // number; Start sets it to 0.
        tempPoints = RuntimeServices.InvokeBinaryOperator("op_Addition", tempPoints, getTempPoints);
    }

    public void Start()
    {
        tempPoints = 0;
        object prefsScript = gameObject.GetComponent(typeof(InitPrefs));
        GlobalPoints = RuntimeServices.GetProperty(prefsScript, "Points");
        pasaTrack = 0;
        pasaCar = 0;
    }

    public void Update()
    {
        if (PlayerPrefs.HasKey("Performance")) performance = PlayerPrefs.GetInt("Performance");
        // Laps follow pasaCar: 0 gives 3, 1 gives 5 and 2 gives 7; any other value leaves
        // totalLaps unchanged.
        if (pasaCar == 0)
            totalLaps = 3;
        else if (pasaCar == 1)
            totalLaps = 5;
        else if (pasaCar == 2)
            totalLaps = 7;
        // A -1 selection maps back to car 0 only after the lap count is chosen, so on that frame
        // totalLaps keeps its previous value.
        if (pasaCar == (-1)) pasaCar = 0;
        expoObject = GameObject.Find("ExpoScripts");
        if (!RuntimeServices.EqualityOperator(expoObject, null) && !RuntimeServices.EqualityOperator(RuntimeServices.Invoke(expoObject, "GetComponent", new object[]
        {
            "PaintScript"
        }), null))
        {
            object paintScript = UnityRuntimeServices.Invoke(expoObject, "GetComponent", new object[]
            {
                "PaintScript"
            }, typeof(MonoBehaviour));
            bodyColor = RuntimeServices.GetProperty(paintScript, "bodyColor");
            centerlineColor = RuntimeServices.GetProperty(paintScript, "centerlineColor");
            detailsColor = RuntimeServices.GetProperty(paintScript, "detailsColor");
        }
    }

    public void Main()
    {
    }
}
