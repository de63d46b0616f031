/*
 * Inspector data kept on a prefab: per-ID entries, each listing node paths, so other code can read
 * them directly.
 */
using UnityEngine;
using System;

//这个组件主要是为了外界能够访问预支体信息而诞生的，在预支体上挂在这个组件，并且添加上需要的ID信息，这样读取数据 
// 比较简单

public class CharacterPresist : MonoBehaviour
{
	public CharacterPresistInfo[] presists;
}

[Serializable]
public class CharacterPresistInfo
{
	public int id;
	public EnhanceInfo[] enhanceInfos;
}

[Serializable]
public class EnhanceInfo
{
	public string nodePath;
}
