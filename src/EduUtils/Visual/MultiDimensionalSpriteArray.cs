using System;
using EduUtils.Common;

namespace EduUtils.Visual
{
    /// <summary>
    /// One row of ObjectSequences (Unity serializes no jagged arrays).
    /// </summary>
    [Serializable]
    public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
    {
        public MultiDimensionalSpriteArray(int size) : base(size)
        {
        }
    }
}
