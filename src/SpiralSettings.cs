/*
 * Groups a spiral's count, spacing, motion, fade and size values in one value type.
 */
using UnityEngine;

public struct SpiralSettings
{
    public int numArms;
    public int numPPA;
    public float partSep;
    public float turnDist;
    public float vertDist;
    public float originOffset;
    public float turnSpeed;
    public float fade;
    public float size;
}
