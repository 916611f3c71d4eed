using System;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A cell of a grid: x is the row (first index), y the column. Equal when both match.
    /// </summary>
    [Serializable]
    public struct GridPoint : IEquatable<GridPoint>
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(GridPoint other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is GridPoint && Equals((GridPoint)obj);
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }
    }
}
