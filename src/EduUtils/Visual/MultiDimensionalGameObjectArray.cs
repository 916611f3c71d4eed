using System;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// One row of GameObjects (Unity serializes no jagged arrays).
    /// </summary>
    [Serializable]
    public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
    {
        public MultiDimensionalGameObjectArray(int size) : base(size)
        {
        }
    }
}
