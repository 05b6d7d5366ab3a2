namespace welvolor.dalnetix.Core.Objects.StaticLists
{
	/// <summary>
	/// Static list that can be refilled or cleared.
	/// </summary>
	public interface IStaticList
	{
		void Reload();
		void Reset();
	}
}
