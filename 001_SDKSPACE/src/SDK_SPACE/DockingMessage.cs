using UnityEngine;

namespace SDK_SPACE
{
	public enum enumResponseID
	{
		ResponseID_Ready = 0
		, ResponseID_Request = 1
	}
	public enum enumRequestID
	{
		RequestID_None = 0
		, RequestID_GetData = 1
		, RequestID_Login = 2
		, RequestID_Charge = 3
		, RequestID_Log = 4
		, RequestID_MAX = 5
	}

	public enum enumResponseType
	{
		ResponseType_String = 0
	, 	ResponseType_Texture = 1
	}

	/// <summary>
	/// One bridge response held in the queue until HandleQueue runs.
	/// </summary>
	public struct CMessage
	{
		public int nResponseID; // Response ID
		public int nRequestID; // Request ID
		public int nRetCode; // integer return code
		public int nResponseType; // Data type
		public byte[] strInfo; // string response
		public string strInfo2; // string response
		/// <summary>
		/// Explicit length because the byte data can contain zero bytes and cannot be measured by a
		/// terminator.
		/// </summary>
		public uint nLength; // length in case the data has two zeros inside
	}
}
