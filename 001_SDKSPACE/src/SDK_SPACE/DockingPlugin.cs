/*
 * Binds the native Docking library: CreateDocking registers a response callback and returns a
 * context handle, which Request and DestroyDocking then take.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace SDK_SPACE {
	public class DockingPlugin
	{
		/// <summary>
		/// The loader adds the platform's own prefix and extension to this name, e.g. Docking.dll
		/// on Windows.
		/// </summary>
		private const string PluginPath = "Docking";
		
		// 声明调用DLL方法的响应方法
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void ResponseFunc(
			int nRespID,
			int retCode,
			int nReqID,
			int nResponseType,
			IntPtr szInfo,
			uint len,
			string szInfo2);
		
		// 调用DLL中的方法
		[DllImport(PluginPath, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr CreateDocking(ResponseFunc callback, string szInfo);
		
		// 调用DLL中的方法
		[DllImport(PluginPath, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool Request(IntPtr pContext, int reqID, string szInfo1, string szInfo2);
		
		// 调用DLL中的方法
		[DllImport (PluginPath, CallingConvention = CallingConvention.Cdecl)]
		public static extern void DestroyDocking (IntPtr pContext);
		
		/// <summary>
		/// Logs the info string to the Unity console.
		/// </summary>
		public static void Callback(int iRespID, int nReqID, string szInfo, uint len) {
			Debug.Log ("Callback:" + szInfo);
		}
		
		public static void AutoLoadEnv()
		{
		}

	}
}
