/*
 * A serializable float range stored as start and length, with end computed on each read as start
 * plus length.
 */
using UnityEngine;

[System.Serializable]
public struct RangeFloatSerializable
{
    public float start;
    public float length;

    public RangeFloatSerializable(float start, float length)
    {
        this.start = start;
        this.length = length;
    }

    public float end
    {
        get { return start + length; }
    }
}
