/*
 * Serializable AudioClip specialization of MultiDimensionalArray, built with a given size.
 */
using EduUtils.Common;
using System;
using UnityEngine;
[Serializable]
public class MultiDimensionalAudioClipArray : MultiDimensionalArray<AudioClip>
{
    public MultiDimensionalAudioClipArray(int size) : base(size)
    {
    }
}
