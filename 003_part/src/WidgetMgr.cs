/*
 * Unity component that holds a public, initially empty list of transforms, which Unity can
 * serialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetMgr : MonoBehaviour
{
    public List<Transform> widgets = new List<Transform>();
}
