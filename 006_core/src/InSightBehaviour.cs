/*
 * Tracks whether any camera currently renders this object, for subclasses to read through Visible.
 */
using UnityEngine;

public class InSightBehaviour : MonoBehaviour
{
	protected bool Visible;
	
	protected virtual void OnBecameInvisible()
	{
		Visible = false;
	}
	
	protected virtual void OnBecameVisible()
	{
		Visible = true;
	}
}
