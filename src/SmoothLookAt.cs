/*
 * Aims the camera at the racer that the ControlTiempo component on GameHUD names as targetCar. As
 * that racer gets farther away, the script narrows the field of view and adjusts the fog.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;

    private object cameraScript;

    private object targetCar;

    public GameObject[] racers;

    private object RacersScript;

    public void Update()
    {
        // Field of view drops half a degree per unit of distance, clamped to 15..45; for example
        // 20 units gives 45 - 10 = 35, and fog then computes 35 / 9000 ≈ 0.0039.
        this.camera.fieldOfView = 45 - Mathf.Abs((this.transform.position - target.position).magnitude) / 2;
        this.camera.fieldOfView = Mathf.Clamp(this.camera.fieldOfView, 15, 45);
        RenderSettings.fogDensity = Mathf.Clamp(this.camera.fieldOfView / 9000, 0.001f, 0.005f);
    }

    public void LateUpdate()
    {
        // targetCar is read again every frame, so changing it in ControlTiempo switches the camera
        // to another racer.
        targetCar = RuntimeServices.GetProperty(RacersScript, "targetCar");
        var index = RuntimeServices.NormalizeArrayIndex(racers, RuntimeServices.UnboxInt32(targetCar));
        this.target = racers[index].transform;
        if (target) this.transform.LookAt(target);
    }

    public void Start()
    {
        if (this.rigidbody) this.rigidbody.freezeRotation = true;
        var hud = GameObject.Find("GameHUD");
        RacersScript = hud.GetComponent("ControlTiempo");
        racers = ((GameObject[]) (RuntimeServices.Coerce(RuntimeServices.GetProperty(RacersScript, "racers"), typeof(GameObject[]))));
    }

    public void Main()
    {
    }
}
