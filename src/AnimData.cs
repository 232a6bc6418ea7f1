/*
 * Serializable settings for one animation step, with a half-second default duration.
 */
using System;
using UnityEngine;

[Serializable]
class AnimData
{
    public AnimationClip Clip;
    public float Delay;
    public float Duration = 0.5f;
    public Sprite Sprite;
    public bool Hide;
}
