using System;
using UnityEngine;

/// <summary>
/// A range of an audio clip played as one effect by AudioManager.PlayEffect.
/// </summary>
[Serializable]
public class BTAMAudioClip
{
    public AudioClip rawClip;
    public float startTime;
    public float endTime;
    public float volume = 1f;
}
