/*
 * Inspector data on an effect prefab listing, per ID, a duration and whether it loops.
 */
using UnityEngine;
using System;

//这个组件主要是为了外界能够访问预支体信息而诞生的，在预支体上挂在这个组件，并且添加上需要的ID信息，这样读取数据 
// 比较简单

public class EffectPresist : MonoBehaviour
{
	public EffectPresistInfo[] presists;
}

[Serializable]
public class EffectPresistInfo
{
	public int id = -1;
	public float duration = 0;
	public bool autoLoop = false;
}
