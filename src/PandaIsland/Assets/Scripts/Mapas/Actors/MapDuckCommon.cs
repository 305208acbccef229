/*
 * Inspector settings: speeds passed to DuckMove, and min and max bounds for random durations.
 */
using UnityEngine;
using System;

[Serializable]
public class DuckMoveProperties
{
    public float moveSpeed = 1f;
    public float turnSpeed = 1f;
    public float accelerationSpeed = 1f;
}

[Serializable]
public class DuckMoveFrequencyProperties
{
    public float max;
    public float min;
}
