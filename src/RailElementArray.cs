using UnityEngine;
using System;
using EduUtils.Common;

/// <summary>
/// 
/// array wrapper for the grid because it does not support multidimensionality
/// 
/// </summary>
[Serializable]
public class RailElementArray : MultiDimensionalArray<RailElement>
{
    /// <summary>
    /// Size is passed through to MultiDimensionalArray unchanged.
    /// </summary>
    public RailElementArray(int size) : base(size)
    {
    }
}
