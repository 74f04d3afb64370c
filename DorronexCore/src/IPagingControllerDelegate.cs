namespace Dorronex.Core
{
	/// <summary>
	/// T is limited to EntityBase, so every page is an entity built from a stream.
	/// </summary>
	public interface IPagingControllerDelegate<T> where T: EntityBase
	{
		EntityRequest<T> PagingEntityRequest (int page, int numberOfResults);

		void PagingEntityRequestDidStartLoading (EntityRequest<T> request);

		void PagingEntityRequestDidFinishLoading (EntityRequest<T> request);

		// Determines if given entity says we should stop paging. For instance returns true if 0 items.
		bool ShouldStopPaging (T entity);
	}
}
