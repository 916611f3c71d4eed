/*
 * Button that starts a process for the Planse path on a click. The path is resolved relative to
 * the current working directory, and all other mouse event types are ignored.
 */
using EduUtils.Events;
using EduUtils.Interface;
using System.Diagnostics;
using UnityEngine;
public class PlanseBtn : InterfaceButton
{
    // Use this for initialization
    void Start()
    {
        this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += doMouseClick;
    }

    private void doMouseClick(GameObject target, MouseEventType type)
    {
        switch (type)
        {
            case MouseEventType.CLICK:
                Process.Start(@".\Planse");
                break;
            default:
                break;
        }
    }
}
