/*
 * Holds one access token in static storage that the whole process shares; it is read and written
 * with no checks.
 */
using UnityEngine;

namespace SDK_SPACE.PC_SDK
{
    public class UserData
    {
        private static string _accessToken;
        public static string accessToken
        {
            get { return _accessToken; }
            set { _accessToken = value; }
        }
    }
}
