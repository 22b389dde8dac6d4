namespace Analytic
{
	/// <summary>
	/// The menu buttons whose taps are counted and tracked; the name forms the counter's key.
	/// </summary>
	public enum MenuButton
	{
		Play,
		Shop,
		Equipment,
		Spin,
		Treasure,
		Profile,
		Setting,
		Mission,
		Achievement
	}
}
