using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// A grid of GameObject cells.
    /// </summary>
    public class GridRep : GridRepGenereic<GameObject, MultiDimensionalGameObjectArray>
    {
    }
}
