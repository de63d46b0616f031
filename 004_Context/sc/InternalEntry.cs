using Interface.Base;
using UnityEngine;

/// <summary>
/// The game bundle's entry, which GameMain loads from sc/sc.bundle and creates with its own object.
/// </summary>
public class InternalEntry : IEntry, IInjector
{
	public InternalEntry(GameObject gameObject)
	{
		Debug.Log("InternalEntry: the game entry started on " + gameObject.name);
	}

	public IInjector injector
	{
		get { return this; }
	}
}
