/*
 * Keeps the access token in one static, process-wide property, initially null.
 */
namespace SDK_SPACE {

    public class UserData
    {
        private static string _accessToken = null;
        public static string accessToken { get { return _accessToken; } set { _accessToken = value; } }
    }

}
