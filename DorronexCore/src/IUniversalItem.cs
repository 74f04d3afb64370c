namespace Dorronex.Core
{
	/// <summary>
	/// Marks the items that the sport club lists show side by side.
	/// </summary>
	public interface IUniversalItem
	{
	}
}
