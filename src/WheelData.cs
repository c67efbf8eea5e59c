/*
 * Per-wheel record pairing a WheelCollider with its visual Transform, plus accumulated spin and
 * the graphic's starting rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class WheelData
{
    public float rotation = 0;

    public WheelCollider coll;

    public Transform graphic;

    public float springLength = 0;

    public float maxSteerAngle = 0;

    public int lastSkidMark = -1;

    public bool powered = false;

    public bool handbrake = false;

    public object originalRotation;
}
