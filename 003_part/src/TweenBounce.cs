/*
 * Toggle flips between two target scales, starting a TweenScale on this object over duration,
 * toward scale with the forward curve or back toward fromScale with the backward curve.
 */
using UnityEngine;

public class TweenBounce : MonoBehaviour
{
	public AnimationCurve forwordAnimationCurve = 
		new AnimationCurve(
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(1f, 1f, 1f, 0f));
	
	public AnimationCurve backwordAnimationCurve = 
		new AnimationCurve(
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(1f, 1f, 1f, 0f));

	private bool value = false;

	public float duration = 1 ;

	public Vector3 fromScale = Vector3.one ;
	public Vector3 scale = Vector3.one ;
	TweenScale ts = new TweenScale();

	[ContextMenu("Toggle")] 
	public void Toggle() {

		if( gameObject == null ) return;

		// Each call reverses direction; the first call scales toward scale.
		value = ! value;

		if( value )
		{
		ts = TweenScale.Begin(gameObject, duration, scale );
		ts.animationCurve = forwordAnimationCurve;
		}
		else
		{
		ts = TweenScale.Begin(gameObject, duration, fromScale );
		ts.animationCurve = backwordAnimationCurve;
		}
	}
}
