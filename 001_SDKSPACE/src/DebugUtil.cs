/*
 * Routes logging through a replaceable delegate that defaults to Unity's Debug.Log.
 */
using System;
public class DebugUtil
{
    public static Action<object> Log = UnityEngine.Debug.Log;
}
