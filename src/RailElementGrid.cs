using UnityEngine;
using EduUtils;
using EduUtils.GameUtil;

/// <summary>
/// 
/// a grid representation for the rail elements. Contains a multi-dimensional array which is the grit itself.
/// 
/// </summary>
[ExecuteInEditMode]
public class RailElementGrid : GridRepGenereic<RailElement,RailElementArray> {

}
