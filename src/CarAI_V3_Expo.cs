/*
 * Drives a four-wheeled Unity car either from keyboard input or by following a track mesh. Start
 * picks one of three physics presets by modeloFisico, applies it to the Rigidbody and the four
 * WheelColliders, and picks which wheel pair gets motor torque. Each FixedUpdate reads input when
 * queryUserInput is set, then calls HandlePhysics (steering, torque, brakes), AutoDrive (raycasts
 * down onto the track mesh and looks ahead along its triangles for steering and a respawn point)
 * and UpdateWheels (wheel visuals, ground contact, speed). LateUpdate puts the car back at that
 * respawn point after three seconds off the track. The static startRace, shared by every instance,
 * gates throttle and input.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarAI_V3_Expo : MonoBehaviour
{
    /// <summary>
    /// Shared by all cars and set through StartRaceAll; until it equals true, FixedUpdate holds
    /// brake at 1, sleeps the rigidbody and skips input, and HandlePhysics sets no motor torque.
    /// </summary>
    public static object startRace;

    /// <summary>
    /// Triangle index of the last track hit in AutoDrive.
    /// </summary>
    private int Raceposition = 0;

    /// <summary>
    /// Copy of transform.position, refreshed in Start and every Update.
    /// </summary>
    private object trackPosition;

    /// <summary>
    /// Together with paceOut, picks which mesh AutoDrive follows: paceOut false means the main
    /// track, paceOut true with paceCar true means the pit mesh, anything else the main track.
    /// </summary>
    public bool paceCar = false;

    private bool paceOut = false;

    public bool assisted = true;

    /// <summary>
    /// Flipped between 1 and -1 by the M key in FixedUpdate.
    /// </summary>
    private int soundMute = 1;

    private float volumenFX0 = 0;

    private object springLength;

    /// <summary>
    /// Preset selector read in Start: 0, 1 and 2 overwrite the tuning fields below, and any other
    /// value keeps the inspector values.
    /// </summary>
    public int modeloFisico;

    public int engineRPM;

    public bool outOfTrack = false;

    public int mass;

    public float drag;

    public float cogY;

    public int minRPM;

    public int maxRPM;

    private bool direccionNormal = true;

    public int maxTorque;

    public float maxDragPista;

    public float maxDragGrass;

    public int shiftDownRPM;

    public int shiftUpRPM;

    public int maxSteer;

    public int clutch;

    /// <summary>
    /// Index 0 is the negative reverse ratio; HandlePhysics multiplies torque by gearRatios[gear],
    /// and gear is set to 1 (ratio 3) and not changed elsewhere in this class.
    /// </summary>
    public float[] gearRatios = (new float[]{-2.66f, 3, 1.7f, 1, 0.5f});

    public int finalDriveRatio;

    /// <summary>
    /// Rigidbody speed times 3, written by UpdateWheels only while some wheel has a ground hit;
    /// compared with 250, 80, 40 and 0.2 elsewhere.
    /// </summary>
    public float velocidad = 0.0f;

    public Transform wheelFR;

    public Transform wheelFL;

    public Transform wheelBR;

    public Transform wheelBL;

    public WheelCollider collFR;

    public WheelCollider collFL;

    public WheelCollider collBR;

    public WheelCollider collBL;

    /// <summary>
    /// 0 drives wheels 0 and 1 (the front pair), any other value drives wheels 2 and 3 (the rear
    /// pair); see the end of Start.
    /// </summary>
    public int traccion = 0;

    /// <summary>
    /// True only in the frame space goes down (GetKeyDown), so Update uses it as a one-frame pulse
    /// to flip switchPilot.
    /// </summary>
    public bool autoPilot = true;

    public float suspensionDistance;

    public int springs;

    public int dampers;

    public float wheelRadius;

    public float forwFrictionFW;

    public float sideFrictionFW;

    public float forwFrictionBW;

    public float sideFrictionBW;

    public Transform groundDustEffect;

    /// <summary>
    /// True means keyboard control in FixedUpdate; false lets AutoDrive set steer, throttle and
    /// brake.
    /// </summary>
    public bool queryUserInput = true;

    private float brake = 0;

    private object handbrake;

    /// <summary>
    /// Stays 0 in this class; it is added to the rear brake torque in HandlePhysics.
    /// </summary>
    private float handBrakeForce = 0;

    private float steer = 0;

    private float motorCar = 0;

    public bool onGround = false;

    private float wheelRPM;

    private int gear = 1;

    /// <summary>
    /// Order is fixed by Start: 0 front-left, 1 front-right, 2 back-left, 3 back-right.
    /// </summary>
    private WheelData[] wheels;

    private float wheelY = 0;

    /// <summary>
    /// Boxed wheel indices of the driven pair, unboxed in HandlePhysics.
    /// </summary>
    private object t1;

    private object t2;

    private float slip = 0;

    private int switchPilot = 0;

    private object diff;

    private object contadorAtras;

    /// <summary>
    /// Track direction taken from one edge of the look-ahead triangle; also stored as lastRot for
    /// respawning.
    /// </summary>
    private object direccion2;

    public GameObject Pista;

    public GameObject PistaBoxes;

    /// <summary>
    /// Copies of mesh vertex and triangle arrays taken in Start; the triangle array holds three
    /// vertex indices per triangle, which AutoDrive reads by the raycast triangle index.
    /// </summary>
    private object verticesPista;

    private object trianglesPista;

    private object verticesPistaBoxes;

    private object trianglesPistaBoxes;

    private object lastTriangle;

    private Transform hitTransform;

    /// <summary>
    /// Respawn point and direction written by AutoDrive; null until the track has been found once,
    /// which keeps LateUpdate idle.
    /// </summary>
    private object lastPos;

    private object lastRot;

    /// <summary>
    /// Timer state for LateUpdate: 0 means no countdown is running, 1 means one is running until
    /// outOftrackTime.
    /// </summary>
    private int outOftrackTrigger = 0;

    private float outOftrackTime = 0;

    private object angulo3;

    /// <summary>
    /// How many triangles ahead of the hit triangle AutoDrive looks; recomputed from speed every
    /// step.
    /// </summary>
    private int visionDistancia;

    /// <summary>
    /// Running texture offset that scrolls the wheel textures to show spin.
    /// </summary>
    private object giroRueda;

    public void StartRaceAll(object ControlStartRace)
    {
        startRace = ControlStartRace;
    }

    public void PaceCarFunction(object paceCAR)
    {
        paceCar = RuntimeServices.UnboxBoolean(paceCAR);
    }

    public void PaceCarOut(object paceOUT)
    {
        paceOut = RuntimeServices.UnboxBoolean(paceOUT);
    }

    public void Start()
    {
        // Mesh arrays are cached once here so AutoDrive can index them every step without touching
        // the meshes again.
        if (Pista != null)
        {
            trackPosition = transform.position;
            var recorrido = Pista.GetComponent<MeshFilter>().mesh;
            verticesPista = recorrido.vertices;
            trianglesPista = recorrido.triangles;
        }

        Mesh recorrido0;

        if (PistaBoxes != null)
        {
            trackPosition = transform.position;
            recorrido0 = PistaBoxes.GetComponent<MeshFilter>().mesh;
            verticesPistaBoxes = recorrido0.vertices;
            trianglesPistaBoxes = recorrido0.triangles;
        }

        visionDistancia = 16;
        giroRueda = 0.0f;
        diff = UnityEngine.Random.value * 20;
        // Four seconds after start; not read again in this class.
        contadorAtras = Time.time + 4f;

        // Preset 0. Presets overwrite whatever the inspector held, and preset 1 leaves
        // maxDragGrass unchanged.
        if (modeloFisico == 0)
        {
            cogY = -0.8f;
            mass = 1000;
            drag = 0.1f;
            minRPM = 1500;
            maxRPM = 6000;
            maxTorque = 120;
            shiftDownRPM = 2500;
            shiftUpRPM = 5500;
            maxSteer = 40;
            springs = 3500;
            dampers = 5;
            wheelRadius = 0.35f;
            suspensionDistance = 0.35f;
            forwFrictionFW = 0.04f;
            sideFrictionFW = 0.09f;
            forwFrictionBW = 0.02f;
            sideFrictionBW = 0.03f;
            finalDriveRatio = 1;
            traccion = 1;
            clutch = 0;
            maxDragGrass = 0.6f;
        }

        if (modeloFisico == 1)
        {
            cogY = -0.65f;
            mass = 500;
            drag = 0.5f;
            minRPM = 1500;
            maxRPM = 20000;
            maxTorque = 400;
            shiftDownRPM = 1400;
            shiftUpRPM = 12500;
            maxSteer = 25;
            springs = 1000;
            dampers = 200;
            wheelRadius = 0.21f;
            suspensionDistance = 0.15f;
            forwFrictionFW = 0.04f;
            sideFrictionFW = 0.06f;
            forwFrictionBW = 0.05f;
            sideFrictionBW = 0.06f;
            finalDriveRatio = 15;
            traccion = 1;
            clutch = 0;
        }

        if (modeloFisico == 2)
        {
            cogY = -0.93f;
            mass = 1000;
            drag = 0;
            minRPM = 1500;
            maxRPM = 4000;
            maxTorque = 350;
            shiftDownRPM = 1700;
            shiftUpRPM = 3999;
            maxSteer = 30;
            springs = 3000;
            dampers = 5;
            wheelRadius = 0.35f;
            suspensionDistance = 0.3f;
            forwFrictionFW = 0.016f;
            sideFrictionFW = 0.02f;
            forwFrictionBW = 0.014f;
            sideFrictionBW = 0.017f;
            finalDriveRatio = 2;
            traccion = 0;
            clutch = 0;
            maxDragGrass = 0.6f;
        }

        // Applied after the preset so the chosen mass and drag reach the rigidbody.
        GetComponent<Rigidbody>().mass = mass;

        GetComponent<Rigidbody>().drag = drag;

        GetComponent<Rigidbody>().angularDrag = 3;

        int index;

        int indice;

        JointSpring spring;

        JointSpring spring0;

        WheelFrictionCurve forwardFriction;

        WheelFrictionCurve forwardFriction0;

        WheelFrictionCurve forwardFriction1;

        WheelFrictionCurve forwardFriction2;

        WheelFrictionCurve sidewaysFriction;

        WheelFrictionCurve sidewaysFriction0;

        WheelFrictionCurve sidewaysFriction1;

        WheelFrictionCurve sidewaysFriction2;

        {
            // centerOfMass is a struct copy, so it is edited and written back to lower the centre
            // of gravity to cogY.
            var position1 = GetComponent<Rigidbody>().centerOfMass;
            position1.y = cogY;
            GetComponent<Rigidbody>().centerOfMass = position1;
        }

        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

        wheels = new WheelData[4];

        for (index = 0; index < 4; index++)
            wheels[index] = new WheelData();

        wheels[0].graphic = wheelFL;

        wheels[1].graphic = wheelFR;

        wheels[2].graphic = wheelBL;

        wheels[3].graphic = wheelBR;

        wheels[0].coll = collFL;

        wheels[1].coll = collFR;

        wheels[2].coll = collBL;

        wheels[3].coll = collBR;

        // These checks only log and the loop carries on.
        for (indice = 0; indice < wheels.Length; indice++)
        {
            if (wheels[indice].graphic == null)
                Debug.Log("You need to assign all four wheels for the car script!");

            if (!wheels[indice].graphic.transform.IsChildOf(transform))
                Debug.Log("Wheels need to be children of the Object with the car script");

            wheels[indice].originalRotation = wheels[indice].graphic.localRotation;

            wheels[indice].coll.suspensionDistance = suspensionDistance;

            // JointSpring is a struct, so the spring and damper are each read, changed and
            // assigned back for the change to reach the collider.
            spring = wheels[indice].coll.suspensionSpring;

            spring.spring = springs;

            wheels[indice].coll.suspensionSpring = spring;

            spring0 = wheels[indice].coll.suspensionSpring;

            spring0.damper = dampers;

            wheels[indice].coll.suspensionSpring = spring0;
        }

        // Front wheels (0 and 1) get the FW stiffness values and rear wheels (2 and 3) the BW
        // values, again through struct read-modify-write.
        forwardFriction = wheels[0].coll.forwardFriction;

        forwardFriction.stiffness = forwFrictionFW;

        wheels[0].coll.forwardFriction = forwardFriction;

        forwardFriction0 = wheels[1].coll.forwardFriction;

        forwardFriction0.stiffness = forwFrictionFW;

        wheels[1].coll.forwardFriction = forwardFriction0;

        forwardFriction1 = wheels[2].coll.forwardFriction;

        forwardFriction1.stiffness = forwFrictionBW;

        wheels[2].coll.forwardFriction = forwardFriction1;

        forwardFriction2 = wheels[3].coll.forwardFriction;

        forwardFriction2.stiffness = forwFrictionBW;

        wheels[3].coll.forwardFriction = forwardFriction2;

        sidewaysFriction = wheels[0].coll.sidewaysFriction;

        sidewaysFriction.stiffness = sideFrictionFW;

        wheels[0].coll.sidewaysFriction = sidewaysFriction;

        sidewaysFriction0 = wheels[1].coll.sidewaysFriction;

        sidewaysFriction0.stiffness = sideFrictionFW;

        wheels[1].coll.sidewaysFriction = sidewaysFriction0;

        sidewaysFriction1 = wheels[2].coll.sidewaysFriction;

        sidewaysFriction1.stiffness = sideFrictionBW;

        wheels[2].coll.sidewaysFriction = sidewaysFriction1;

        sidewaysFriction2 = wheels[3].coll.sidewaysFriction;

        sidewaysFriction2.stiffness = sideFrictionBW;

        wheels[3].coll.sidewaysFriction = sidewaysFriction2;

        for (index = 0; index < wheels.Length; index++)
            wheels[index].coll.radius = wheelRadius;

        wheelY = wheels[0].graphic.localPosition.y;

        gear = 1;

        // Example: preset 2 sets traccion 0, so torque goes to wheels 0 and 1; presets 0 and 1 set
        // 1, so torque goes to wheels 2 and 3.
        if (traccion == 0)
        {
            t1 = 0;

            t2 = 1;
        }
        else
        {
            t1 = 2;

            t2 = 3;
        }
    }

    public void UpdateWheels()
    {
        WheelHit hit;

        // Cleared each step and set again only when some wheel touches a collider tagged "Asfalt";
        // FixedUpdate reads it on the next step.
        onGround = false;

        for (var index = 0; index < wheels.Length; index++)
        {
            var wheel = wheels[index];

            // The graphic is first dropped to a fixed local height, then raised to the contact
            // point below if the wheel is grounded.
            var offset = -0.7f;

            var pos1 = wheel.graphic.localPosition;

            pos1.y = offset;

            wheel.graphic.localPosition = pos1;

            // rpm / 60 * 360 * dt gives degrees turned this step; e.g. 600 rpm at 0.02 s adds 72
            // degrees, then wrapped into 0–360.
            wheel.rotation = wheel.rotation + wheel.coll.rpm / 60 * 360 * Time.fixedDeltaTime;

            wheel.rotation = Mathf.Repeat(wheel.rotation, 360);

            // Every wheel subtracts its rpm / 8000 from one shared offset, e.g. four wheels at 800
            // rpm move it by 0.4 per step.
            giroRueda =
                RuntimeServices.InvokeBinaryOperator(
                    "op_Addition",
                    giroRueda,
                    -wheel.coll.rpm / 8000
                );

            // Front graphics follow their colliders' steer angle with an opposite 5 degree tilt
            // each; this runs on every loop pass.
            wheels[0].graphic.localRotation =
                Quaternion.Euler(0, wheels[0].coll.steerAngle, -5) *
                (Quaternion) wheels[0].originalRotation;

            wheels[1].graphic.localRotation =
                Quaternion.Euler(0, wheels[1].coll.steerAngle, 5) *
                (Quaternion) wheels[1].originalRotation;

            wheel.graphic.renderer.material.SetTextureOffset(
                "_MainTex",
                new Vector2(RuntimeServices.UnboxSingle(giroRueda), 0)
            );

            wheel.graphic.renderer.material.SetTextureOffset(
                "_BumpMap",
                new Vector2(RuntimeServices.UnboxSingle(giroRueda), 0)
            );

            if (wheel.coll.GetGroundHit(out hit))
            {
                if (hit.collider.tag == "Asfalt")
                    onGround = true;

                // The gap from graphic to hit point along the car's up axis, minus radius and
                // 0.03, is how far the wheel floats; e.g. 0.40 - 0.35 - 0.03 = 0.02 moves it down
                // 0.02.
                var posY =
                    wheel.graphic.localPosition.y -
                    (Vector3.Dot(wheel.graphic.position - hit.point, transform.up) -
                     wheel.coll.radius -
                     0.03f);

                var pos0 = wheel.graphic.localPosition;

                pos0.y = posY;

                wheel.graphic.localPosition = pos0;

                velocidad =
                    GetComponent<Rigidbody>().velocity.magnitude * 3;
            }
        }
    }

    public void HandlePhysics()
    {
        // Above 30 m/s under user control, the angle is divided by speed / 30, e.g. halved at 60
        // m/s.
        if (
            queryUserInput == true &&
            GetComponent<Rigidbody>().velocity.magnitude > 30
        )
        {
            // The wheel on the turning side gets full lock and the other 0.3 of it; e.g. maxSteer
            // 40, steer 1 gives front-left 12 and front-right 40 degrees.
            if (steer > 0)
            {
                wheels[0].coll.steerAngle =
                    steer * maxSteer * 0.3f /
                    (GetComponent<Rigidbody>().velocity.magnitude / 30);

                wheels[1].coll.steerAngle =
                    steer * maxSteer / (GetComponent<Rigidbody>().velocity.magnitude / 30);
            }
            else
            {
                wheels[0].coll.steerAngle =
                    steer * maxSteer / (GetComponent<Rigidbody>().velocity.magnitude / 30);

                wheels[1].coll.steerAngle =
                    steer * maxSteer * 0.3f /
                    (GetComponent<Rigidbody>().velocity.magnitude / 30);
            }
        }
        else
        if (steer > 0)
        {
            wheels[0].coll.steerAngle =
                steer * maxSteer * 0.3f;

            wheels[1].coll.steerAngle =
                steer * maxSteer;
        }
        else
        {
            wheels[0].coll.steerAngle =
                steer * maxSteer;

            wheels[1].coll.steerAngle =
                steer * maxSteer * 0.3f;
        }

        if (RuntimeServices.EqualityOperator(startRace, true))
        {
            // Throttle at or below 0.1 zeroes torque. Example with preset 0: 1 * 120 *
            // gearRatios[1] (3) = 360 on each driven wheel.
            if (motorCar > 0.1f)
            {
                wheels[
                    RuntimeServices.NormalizeArrayIndex(
                        wheels,
                        RuntimeServices.UnboxInt32(t1)
                    )
                ].coll.motorTorque =
                    motorCar *
                    maxTorque *
                    gearRatios[RuntimeServices.NormalizeArrayIndex(gearRatios, gear)];

                wheels[
                    RuntimeServices.NormalizeArrayIndex(
                        wheels,
                        RuntimeServices.UnboxInt32(t2)
                    )
                ].coll.motorTorque =
                    motorCar *
                    maxTorque *
                    gearRatios[RuntimeServices.NormalizeArrayIndex(gearRatios, gear)];
            }
            else
            {
                wheels[
                    RuntimeServices.NormalizeArrayIndex(
                        wheels,
                        RuntimeServices.UnboxInt32(t1)
                    )
                ].coll.motorTorque =
                    0;

                wheels[
                    RuntimeServices.NormalizeArrayIndex(
                        wheels,
                        RuntimeServices.UnboxInt32(t2)
                    )
                ].coll.motorTorque =
                    0;
            }
        }

        // Brake torque grows with the square of speed: at 10 m/s and brake 0.3 it is 100 * 2 * 0.3
        // = 60.
        float brakeForce =
            brake > 0.01f
                ? Mathf.Pow(
                GetComponent<Rigidbody>().velocity.magnitude,
                2
            ) *
                     2 *
                     brake
                : 0f;

        // Only the rear wheels get brake torque; with gear 0 the brake input is cleared instead.
        if (gear > 0)
        {
            wheels[2].coll.brakeTorque =
                brakeForce + handBrakeForce;

            wheels[3].coll.brakeTorque =
                brakeForce + handBrakeForce;
        }
        else
            brake = 0;
    }

    public void Update()
    {
        autoPilot = Input.GetKeyDown("space");

        if (autoPilot)
        {
            if (switchPilot == 0)
                switchPilot = 1;
            else
                switchPilot = 0;
        }

        // Only an object named "buggyP" has its control mode toggled by space; switchPilot 0 hands
        // it to AutoDrive.
        if (transform.name == "buggyP")
        {
            if (switchPilot == 0)
                queryUserInput = false;
            else
                queryUserInput = true;
        }

        trackPosition = transform.position;
    }

    public void FixedUpdate()
    {
        if (RuntimeServices.EqualityOperator(startRace, true))
        {
            if (queryUserInput)
            {
                // One axis serves both pedals: negative gives brake, positive gives throttle.
                brake =
                    Mathf.Clamp01(
                        -Input.GetAxis("Vertical")
                    );

                steer = Input.GetAxis("Horizontal");

                // Above 250, throttle drops by 0.1 per step with no lower bound; HandlePhysics
                // treats anything up to 0.1 as zero torque.
                if (velocidad < 250)
                    motorCar =
                        Mathf.Clamp01(Input.GetAxis("Vertical"));
                else
                    motorCar -= 0.1f;

                // With no throttle and no brake while moving, a light 0.3 brake slows the car.
                if (motorCar == 0f && velocidad > 0.2f && brake == 0f)
                    brake = 0.3f;
            }

            // Airborne: a 1000 N downward push, no throttle, and extra angular drag; on asphalt
            // the angular drag goes to 0.
            if (!onGround)
            {
                GetComponent<Rigidbody>().angularDrag = 2;

                GetComponent<Rigidbody>().AddForce(
                    -new Vector3(
                        0,
                        1,
                        0
                    ) *
                        1000
                );

                motorCar = 0;
            }
            else
                GetComponent<Rigidbody>().angularDrag = 0;

            if (Input.GetKeyDown("m"))
                soundMute *= -1;
        }
        else
        {
            // Before the start the car is held with full brake and put to sleep.
            brake = 1;

            GetComponent<Rigidbody>().Sleep();
        }

        // AutoDrive runs after HandlePhysics, so the AI's steer and throttle take effect on the
        // next physics step.
        HandlePhysics();

        AutoDrive();

        UpdateWheels();
    }

    public void LateUpdate()
    {
        if (!RuntimeServices.EqualityOperator(lastPos, null))
        {
            if (outOfTrack == true)
            {
                // First frame off track: cut throttle and start a 3 second countdown.
                if (outOftrackTrigger == 0)
                {
                    motorCar = 0;

                    outOftrackTime = Time.time + 3;

                    outOftrackTrigger = 1;
                }

                // After the countdown the car stops, moves to lastPos and is turned so its -Z axis
                // points along lastRot. Clearing the trigger restarts the countdown if the car is
                // still off track.
                if (Time.time > outOftrackTime && outOftrackTrigger == 1)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(
                        0,
                        0,
                        0
                    );

                    transform.position = (Vector3) lastPos;

                    transform.rotation = Quaternion.FromToRotation(
                        -Vector3.forward,
                        (Vector3) lastRot
                    );

                    outOftrackTrigger = 0;
                }
            }
            else
                outOftrackTrigger = 0;
        }
    }

    public void AutoDrive()
    {
        // All hits within 20 units straight down; the loop below looks for the track collider by
        // name.
        var hits =
            Physics.RaycastAll(transform.position, -transform.up, 20);

        string searchFor;

        object vertices;

        object triangles;

        int triangleIndex = 0;

        object position0 = null;

        object position1 = null;

        object position2 = null;

        // Assumed off track until a hit on the named track collider proves otherwise.
        outOfTrack = true;

        if (hits.Length > 0)
        {
            if (paceOut == false)
            {
                searchFor = "recorrido_3";

                vertices = verticesPista;

                triangles = trianglesPista;
            }
            else if (paceCar == true)
            {
                searchFor = "recorrido_Boxes";

                vertices = verticesPistaBoxes;

                triangles = trianglesPistaBoxes;
            }
            else
            {
                searchFor = "recorrido_3";

                vertices = verticesPista;

                triangles = trianglesPista;

                // Both branches set maxTorque to 350.
                if (queryUserInput == false)
                    maxTorque = 350;
                else
                    maxTorque = 350;
            }

            // Look-ahead grows with speed: 20 m/s gives Round(5) * 2 = 10 triangles, and 0 at
            // rest.
            visionDistancia = (int) (Mathf.Round(GetComponent<Rigidbody>().velocity.magnitude / 4) * 2f);

            for (var hitIndex = 0; hitIndex < hits.Length; hitIndex++)
            {
                if (hits[hitIndex].collider.name == searchFor)
                {
                    outOfTrack = false;

                    triangleIndex = hits[hitIndex].triangleIndex;

                    Raceposition = triangleIndex;

                    // direccionNormal is true and not changed in this class, so this branch runs
                    // and breaks; the backward lookup after it runs only when it is false.
                    if (direccionNormal == true)
                    {
                        // Indices above 2440 are reduced by 2420, e.g. 2450 becomes 30.
                        if (triangleIndex > 2440)
                            triangleIndex = triangleIndex - 2420;

                        // Triangle i's vertex indices sit at triangles[3i], [3i+1] and [3i+2];
                        // e.g. hit 100 with look-ahead 10 reads entries 330 to 332, then looks up
                        // those vertices.
                        position0 =
                            RuntimeServices.GetSlice(
                                vertices,
                                string.Empty,
                                new object[] {
                                    RuntimeServices.GetSlice(
                                        triangles,
                                        string.Empty,
                                        new object[] { (triangleIndex + visionDistancia) * 3 + 0 }
                                    )}
                            );

                        position1 =
                            RuntimeServices.GetSlice(
                                vertices,
                                string.Empty,
                                new object[] {
                                    RuntimeServices.GetSlice(
                                        triangles,
                                        string.Empty,
                                        new object[] { (triangleIndex + visionDistancia) * 3 + 1 }
                                    )}
                            );

                        position2 =
                            RuntimeServices.GetSlice(
                                vertices,
                                string.Empty,
                                new object[] {
                                    RuntimeServices.GetSlice(
                                        triangles,
                                        string.Empty,
                                        new object[] { (triangleIndex + visionDistancia) * 3 + 2 }
                                    )}
                            );

                        hitTransform = hits[hitIndex].collider.transform;

                        break;
                    }

                    position0 =
                        RuntimeServices.GetSlice(
                            vertices,
                            string.Empty,
                            new object[] {
                                RuntimeServices.GetSlice(
                                    triangles,
                                    string.Empty,
                                    new object[] { (triangleIndex - visionDistancia) * 3 + 0 }
                                )}
                        );

                    position1 =
                        RuntimeServices.GetSlice(
                            vertices,
                            string.Empty,
                            new object[] {
                                RuntimeServices.GetSlice(
                                    triangles,
                                    string.Empty,
                                    new object[] { (triangleIndex - visionDistancia) * 3 + 1 }
                                )}
                        );

                    position2 =
                        RuntimeServices.GetSlice(
                            vertices,
                            string.Empty,
                            new object[] {
                                RuntimeServices.GetSlice(
                                    triangles,
                                    string.Empty,
                                    new object[] { (triangleIndex - visionDistancia) * 3 + 2 }
                                )}
                        );

                    hitTransform = hits[hitIndex].collider.transform;

                    break;
                }

                // A non-matching hit marks off track; a later matching hit clears it and breaks.
                outOfTrack = true;
            }
        }

        float angulo1 = 0;

        float angulo2 = 0;

        object angulo0 = null;

        if (direccionNormal == true && !outOfTrack)
        {
            // Mesh vertices are local to the track object and are moved into world space before
            // comparing with the car.
            position0 = hitTransform.TransformPoint((Vector3) position0);

            position1 = hitTransform.TransformPoint((Vector3) position1);

            position2 = hitTransform.TransformPoint((Vector3) position2);

            // Even and odd triangles use different edges: even takes position0 - position2 as
            // direction and respawns midway between 1 and 2, odd takes position1 - position2 and
            // respawns midway between 0 and 2, both raised 2 units.
            bool even = triangleIndex % 2 == 0;

            if (even)
            {
                direccion2 =
                    RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction",
                        position0,
                        position2
                    );

                lastPos = RuntimeServices.InvokeBinaryOperator(
                    "op_Addition",
                    RuntimeServices.InvokeBinaryOperator(
                            "op_Addition",
                            position1,
                            RuntimeServices.InvokeBinaryOperator(
                                "op_Division",
                                RuntimeServices.InvokeBinaryOperator(
                                        "op_Subtraction",
                                        position2,
                                        position1
                                    ),
                                2
                            )
                        ),

                    new Vector3(
                        0,
                        2,
                        0
                    )
                );

                angulo1 =
                    Vector3.Angle((Vector3) direccion2, transform.forward);

                Debug.DrawLine(
                    (Vector3) position0,
                    (Vector3) position2,
                    Color.red
                );
            }
            else
            {
                direccion2 =
                    RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction",
                        position1,
                        position2
                    );

                lastPos = RuntimeServices.InvokeBinaryOperator(
                    "op_Addition",
                    RuntimeServices.InvokeBinaryOperator(
                            "op_Addition",
                            position0,
                            RuntimeServices.InvokeBinaryOperator(
                                "op_Division",
                                RuntimeServices.InvokeBinaryOperator(
                                        "op_Subtraction",
                                        position2,
                                        position0
                                    ),
                                2
                            )
                        ),

                    new Vector3(
                        0,
                        2,
                        0
                    )
                );

                angulo2 =
                    Vector3.Angle((Vector3) direccion2, transform.forward);

                Debug.DrawLine(
                    (Vector3) position1,
                    (Vector3) position2,
                    Color.red
                );
            }

            // Only one of angulo1 and angulo2 was set this step, so this picks it.
            if (Mathf.Abs(angulo1) > Mathf.Abs(angulo2))
                angulo3 = angulo1;
            else
                angulo3 = angulo2;

            // The error is 0 when direccion2 points exactly opposite the car's forward; e.g. a 170
            // degree angle gives 10.
            angulo3 =
                RuntimeServices.InvokeBinaryOperator(
                    "op_Subtraction",
                    180,
                    angulo3
                );

            // The sign of the cross product's y tells which side to steer; when it is 0, no steer
            // is set and lastRot is left unchanged.
            var cross =
                Vector3.Cross(
                    (Vector3) direccion2,
                    transform.forward
                ).normalized;

            if (cross.y != 0)
            {
                var sign =
                        cross.y /
                        Mathf.Abs(cross.y);

                // Steer target is error * sign / 25, so 10 degrees gives 0.4 and 25 degrees or
                // more saturates after the clamp.
                angulo0 =
                        RuntimeServices.InvokeBinaryOperator(
                    "op_Division",
                    RuntimeServices.InvokeBinaryOperator(
                        "op_Multiply",
                        angulo3,

                        sign
                    ),

                    25
                );

                lastRot = direccion2;

                if (queryUserInput == false)
                {
                    // The AI eases 40% of the way toward the target each step, then limits the
                    // result to -1..1.
                    steer =
                        Mathf.Lerp(
                            steer,
                            RuntimeServices.UnboxSingle(angulo0),
                            0.4f
                        );

                    steer =
                        Mathf.Clamp(
                            steer,
                            -1f,
                            1f
                        );
                }
            }

            // AI speed control: above 40 it coasts and brakes by the size of the steer target,
            // e.g. 0.4; otherwise it takes full throttle, since 40 or less is always below 80.
            if (queryUserInput == false)
            {
                brake = 0;

                if (velocidad > 40)
                {
                    motorCar = 0;

                    brake =
                        RuntimeServices.UnboxSingle(
                            UnityRuntimeServices.Invoke(
                                typeof (Mathf),
                                "Abs",
                                new object[] {
                                        angulo0},
                                typeof (MonoBehaviour)
                            )
                        );
                }
                else
                if (velocidad < 80)
                    motorCar = 1;
            }
        }
    }
}
