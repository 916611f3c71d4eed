using UnityEngine;
using EduUtils.Events;
using EduUtils.Native;

/// <summary>
/// 
/// A mouse/touch event wrapper for a rail element for managing click actions
/// 
/// </summary>
public class RailElementEvent : GenericMouseEvent<RailElement>{

}
