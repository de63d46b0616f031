namespace Interface.Base
{
	/// <summary>
	/// The game entry: GameMain hands out the injector of the entry that the game bundle creates.
	/// </summary>
	public interface IEntry
	{
		IInjector injector { get; }
	}
}
