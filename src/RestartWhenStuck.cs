/*
 * Puts a car back on its start point, or lifts it slightly and rights it. This happens while the
 * ResetCar button is held or, with Auto on, after the car has been airborne or stuck for longer
 * than stuckTimeLimit seconds. The wheel list that IsCarStuck and IsAnyWheelGrounded scan is the
 * set of child WheelCollider components gathered in Main.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RestartWhenStuck : MonoBehaviour
{
    public bool Auto;

    public float stuckTimeLimit;

    public Transform startPosition;

    private float stuckTime;

    private Component[] wheels;

    public RestartWhenStuck()
    {
        Auto = false;
        stuckTimeLimit = 5f;
        stuckTime = 0f;
    }

    public void Update()
    {
        // GetButton is true on every frame the button is held, so the car is reset again each
        // frame while it stays down.
        if (Input.GetButton("ResetCar"))
        {
            ResetCar();
        }
        else
        {
            if (!Auto)
            {
                stuckTime = 0f;
                return;
            }

            // The timer grows only while no wheel touches the ground or the car counts as stuck;
            // any other frame clears it.
            if (IsAnyWheelGrounded() && !IsCarStuck())
            {
                stuckTime = 0f;
                return;
            }

            stuckTime += Time.deltaTime;
            // With the default 5 s limit at 60 frames per second, about 300 consecutive bad frames
            // trigger a reset.
            if (stuckTime > stuckTimeLimit)
            {
                ResetCar();
                stuckTime = 0f;
            }
        }
    }

    public bool IsCarStuck()
    {
        float totalRpm = 0;
        var index = 0;
        while (index < wheels.Length)
        {
            totalRpm += Mathf.Abs(((WheelCollider)wheels[index]).rpm);
            index++;
        }

        // Averages absolute rpm over the wheels; for example rpms 30, -10, 0, 0 give 40 / 4 = 10,
        // which is not above 10, so the result is false.
        totalRpm /= wheels.Length;
        // Above an average of 10 rpm, the car counts as stuck only if its body is nearly still:
        // squared speed below 0.01, meaning speed under 0.1 units per second.
        var stuck = totalRpm > 10;
        if (totalRpm > 10)
        {
            stuck = this.rigidbody.velocity.sqrMagnitude < 0.01f;
        }

        return stuck;
    }

    public bool IsAnyWheelGrounded()
    {
        var index = 0;
        while (index < wheels.Length)
        {
            if (((WheelCollider)wheels[index]).isGrounded) return true;
            index++;
        }

        return false;
    }

    public void ResetCar()
    {
        // Unity's implicit bool on Object sends an unassigned or destroyed start point to the else
        // branch.
        if (startPosition)
        {
            transform.position = startPosition.position;
            transform.rotation = startPosition.rotation;
        }
        else
        {
            // Without a start point, the car is raised 0.1 units and set upright, keeping its
            // horizontal position.
            transform.position = transform.position + new Vector3(0, 0.1f, 0);
            transform.rotation = Quaternion.identity;
        }

        // Clearing both velocities stops the car from carrying its old motion into the reset pose.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
    }

    public void Main()
    {
        wheels = GetComponentsInChildren(typeof(WheelCollider));
    }
}
