/*
 * A serializable int range stored as start and length, with end computed as their sum and float
 * views of both bounds.
 */
using UnityEngine;

[System.Serializable]
public struct RangeIntSerializable
{
    public int start;
    public int length;

    public RangeIntSerializable(int start,int length)
    {
        this.start = start;
        this.length = length;
    }

    public int end
    {
        get { return start + length; }
    }

    public float startFloat { get { return start * 1.0f; } }

    public float endFloat { get { return end * 1.0f; } }
}
