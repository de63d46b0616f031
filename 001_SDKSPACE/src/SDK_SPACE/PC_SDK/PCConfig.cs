/*
 * Static SDK settings; initializers run in order, so each *Value field starts as its base field's
 * default until ReadFromWWW overwrites it.
 */
namespace SDK_SPACE.PC_SDK
{
	public class PCConfig
	{
		public static string GAMENAME = "mivebex";
		public static string ClientId = "YOUR_CLIENT_ID";
		public static string ChannelId = "270";
		public static string ServerId = "1";
		public static string GameId = "YOUR_GAME_ID";
		public static string PlatformId = "1";

		public static string ChannelSyValue = ChannelId;
		public static string PlatformIdValue = PlatformId;
		public static string ClientIdValue = ClientId;
	}
}
