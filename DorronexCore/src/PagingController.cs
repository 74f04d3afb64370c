/*
 * Fetches successive pages of entities through a delegate. LoadPage asks the delegate for a
 * request for CurrentPage, with NumberOfResults per page, and queues it with RequestManager. It
 * then marks loading and tells the delegate. On completion the flag is cleared and the delegate is
 * told again. Calls made while a request is in flight, after paging has stopped, or without a
 * delegate do nothing.
 */
namespace Dorronex.Core
{
    public class PagingController<T> where T : EntityBase
    {
        public IPagingControllerDelegate<T> PagingDelegate { get; private set; }

        public int CurrentPage { get; private set; }

        public int NumberOfResults { get; private set; }

        public bool IsLoadingPagingRequest { get; private set; }

        public bool DidStopPaging { get; private set; }

        public PagingController (IPagingControllerDelegate<T> pagingDelegate)
        {
            // Pages are numbered from 1, and each page asks for 10 results.
            CurrentPage = 1;
            NumberOfResults = 10;

            DidStopPaging = false;

            PagingDelegate = pagingDelegate;
        }

        public void LoadPage()
        {
            if (IsLoadingPagingRequest || DidStopPaging || PagingDelegate == null){
                return;
            }
            
            var request = PagingDelegate.PagingEntityRequest(CurrentPage, NumberOfResults);
            // The handler is attached before the request is queued, so the completion is observed.
            request.RequestFinishedEventHandler += (sender, e) => {
                // Only a non-null entity advances the page. From page 1, two successful loads
                // leave CurrentPage at 3, while a failed load leaves the page unchanged, so the
                // next LoadPage asks for the same page again.
                if (e.Entity != null) {
                    ++CurrentPage;
                    // Once the delegate answers true, DidStopPaging stays true and every later
                    // LoadPage returns at once.
                    DidStopPaging = PagingDelegate.ShouldStopPaging(e.Entity);
                }
                NotifyDidFinishLoading(request);
            };

            RequestManager.Instance.AddRequest(request);
            NotifyDidStartLoading(request);
        }

        private void NotifyDidStartLoading(EntityRequest<T> request)
        {
            IsLoadingPagingRequest = true;
            if (PagingDelegate != null){
                PagingDelegate.PagingEntityRequestDidStartLoading(request);
            }
        }

        private void NotifyDidFinishLoading(EntityRequest<T> request)
        {
            IsLoadingPagingRequest = false;
            if (PagingDelegate != null) {
                PagingDelegate.PagingEntityRequestDidFinishLoading(request);
            }
        }
    }
}
