/*
 * Abstract base holding a cooldown's start and end tick counts and a ticking flag. Subclasses
 * implement hooks for an id, for ticking and for finishing.
 */
using UnityEngine;

public abstract class ItemCDProcessor : MonoBehaviour {

    public long StartTicks;
    public long EndTicks;

    public bool Ticking;

    public abstract string GetProcessorId();

    public abstract void OnProcessTicking();

    public abstract void OnProcessFinished();

}
