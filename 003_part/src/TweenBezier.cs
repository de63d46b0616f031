/*
 * Moves the object along a Bézier curve whose control points are in bezier, evaluating it in
 * Bernstein form at each tween factor. OnUpdate passes the factor to CalcBezier and assigns the
 * point to value, which writes world or local position, or shifts an anchored UIRect.
 */
using UnityEngine;
using System;

public class TweenBezier : UITweener
{
	[HideInInspector]
	public bool worldSpace = false;

	private UIRect mRect;

	/// <summary>
	/// Computes n choose x as a ratio of two running products; for C(2,3), res1 = 3·2 = 6 and res2
	/// = 1·2 = 2, giving 3.
	/// </summary>
	static private int C(int x, int n) 
	{
		int res1 = 1 ;
		int res2 = 1 ;
		for( int i =0 ; i<x ; i++ ) 
		{			
			res1 *= (n-i) ;
			res2 *= (i+1) ;
		}
		return res1/res2;
	}

	public Vector3[] bezier ;

	Vector3 CalcBezier( float lerp )
	{
		if(bezier == null) throw new InvalidOperationException("Not set Beseizers");
		Vector3 result = Vector3.zero ;
		for( int i =0 ;i<bezier.Length ;i++ ) 
		{
			// Point i is weighted by C(i,n)(1-t)^(n-i)t^i, where n is the point count minus one;
			// three points at t = 0.5 get weights 0.25, 0.5 and 0.25.
			Vector3 calc =  C(i,bezier.Length-1) * bezier[i] * Mathf.Pow(1f-lerp, bezier.Length-1-i)  * Mathf.Pow(lerp, i ) ;
			result = result + calc ;
		}		
		return result ;
	}

	public Vector3 value
	{
		get
		{
			return worldSpace ? transform.position : transform.localPosition;
		}
		set
		{
			if (worldSpace)
			{
				transform.position = value;
			}
			else if (mRect == null || !mRect.isAnchored)
			{
				transform.localPosition = value;
			}
			else
			{
				// MoveRect takes an offset, so the target becomes a delta from the current local
				// position.
				value -= transform.localPosition;
				NGUIMath.MoveRect(mRect, value.x, value.y);
			}
		}
	}

	void Awake () { mRect = GetComponent<UIRect>(); }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { value = CalcBezier(factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenBezier Begin (GameObject go, float duration, Vector3[] bezierPoints, bool worldSpace = false)
	{
		TweenBezier comp = UITweener.Begin<TweenBezier>(go, duration);
		comp.worldSpace = worldSpace;
		comp.bezier = bezierPoints;
		// A non-positive duration jumps straight to the curve's last point and stops the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
