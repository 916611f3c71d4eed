using System.Collections;
using System.Collections.Generic;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A grid of T stored as one TArr per row: grid[row][col]. Enumerates the cells row by row.
    /// </summary>
    public class GridRepGenereic<T, TArr> : MonoBehaviour, IEnumerable<T> where TArr : MultiDimensionalArray<T>
    {
        public TArr[] grid;

        public TArr this[int row]
        {
            get { return grid[row]; }
        }

        public int Length
        {
            get { return grid.Length; }
        }

        public int rows
        {
            get { return grid.Length; }
        }

        /// <summary>
        /// Number of columns (of the first row).
        /// </summary>
        public int cols
        {
            get { return grid.Length > 0 ? grid[0].Length : 0; }
        }

        /// <summary>
        /// The in-bounds cells around p, in row-major order, without p itself: the 4 side
        /// neighbours, plus the 4 diagonal ones when <paramref name="withDiagonals"/> is true.
        /// </summary>
        public GridPoint[] getNeighbors(GridPoint p, bool withDiagonals)
        {
            List<GridPoint> result = new List<GridPoint>();
            for (int row = p.x - 1; row <= p.x + 1; row++)
            {
                for (int col = p.y - 1; col <= p.y + 1; col++)
                {
                    if (row == p.x && col == p.y)
                        continue;
                    if (!withDiagonals && row != p.x && col != p.y)
                        continue;
                    if (row < 0 || row >= grid.Length || col < 0 || col >= grid[row].Length)
                        continue;
                    result.Add(new GridPoint(row, col));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The (row, column) holding child, or (-1, -1) when the grid does not hold it.
        /// </summary>
        public GridPoint getPositionOfDirectChild(T child)
        {
            for (int row = 0; row < grid.Length; row++)
            {
                for (int col = 0; col < grid[row].Length; col++)
                {
                    if (Equals(grid[row][col], child))
                        return new GridPoint(row, col);
                }
            }
            return new GridPoint(-1, -1);
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int row = 0; row < grid.Length; row++)
            {
                for (int col = 0; col < grid[row].Length; col++)
                {
                    yield return grid[row][col];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
