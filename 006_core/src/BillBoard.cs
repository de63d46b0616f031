/*
 * Makes an object copy the main camera's rotation after each frame's movement; the subclass also
 * repositions itself around its parent.
 */
using UnityEngine;

public class BillBoardActor : MonoBehaviour
{
	void Start () 
	{
	}
	
	protected virtual void LateUpdate()
	{
		if (Camera.main != null)
			transform.rotation = Camera.main.transform.rotation;
	}
}
public class BillBoardActionEx : BillBoardActor
{
	public Vector3 offset;
	
	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (transform.parent != null && Camera.main != null)
		{
			var pos = Camera.main.transform.position;
			var foot = transform.parent.position;
			
			// The offset is applied in a frame that faces from the camera toward the parent, so it
			// stays on the same side on screen.
			transform.position = transform.parent.position + Quaternion.LookRotation(foot - pos) * offset;
		}
	}
}
