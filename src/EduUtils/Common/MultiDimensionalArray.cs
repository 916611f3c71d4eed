using System;

namespace EduUtils.Common
{
    /// <summary>
    /// A serializable array wrapper; an array of these stands for a two-dimensional array.
    /// </summary>
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get { return elements[index]; }
            set { elements[index] = value; }
        }

        public int Length
        {
            get { return elements.Length; }
        }
    }
}
