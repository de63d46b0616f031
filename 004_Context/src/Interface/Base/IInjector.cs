namespace Interface.Base
{
	/// <summary>
	/// What an entry injects into the game; nothing calls a member of it yet.
	/// </summary>
	public interface IInjector
	{
	}
}
