/*
 * Each frame, drains PCSDK's queue once its native context is non-zero.
 */
using UnityEngine;
using System;
using MiniJSON;
using SDK_SPACE;

namespace SDK_SPACE.PC_SDK
{
	public class DockingReceiver : MonoBehaviour
	{
		void Update ()
		{
			if (IntPtr.Zero != PCSDK.Context) {
				PCSDK.HandleQueue ();
			}
		}
	}
}
