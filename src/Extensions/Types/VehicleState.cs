/*
 * Vehicle states: inactive (0), stationed (1) and driving (2).
 */
using UnityEngine;

public enum VehicleState { inactive, stationed, driving }
