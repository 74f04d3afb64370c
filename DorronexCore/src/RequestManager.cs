/*
 * Single app-wide entry point for requests. Callers' DataRequest and EntityRequest objects are
 * grouped by URL, each URL is downloaded once through the controller, and on completion every
 * caller in its group is notified and the group is dropped. Locking on _requests guards the
 * grouping on both the caller threads and the response thread.
 */
using System;
using System.Collections.Generic;

namespace Dorronex.Core
{
	/// <summary>
	/// Request manager.
	/// </summary>
	public class RequestManager
	{		
		private static readonly RequestManager _instance = new RequestManager();
		public static RequestManager Instance { get { return _instance; } }
		
		private RequestController _requestController;
		/// <summary>
		/// Maps each URL to the callers waiting on it; an entry lives from the first AddRequest
		/// until its download finishes or everything is cancelled.
		/// </summary>
		private Dictionary<Uri, List<RequestBase>> _requests;

		public RequestManager()
		{
			_requestController = new RequestController(new RequestController.OnRequestFinished(OnRequestInternalFinished));
			_requests = new Dictionary<Uri, List<RequestBase>>();
		}
		
		private void OnRequestInternalFinished ( Uri url, System.IO.MemoryStream stream, Exception e )
		{
			lock (_requests)
			{
				List<RequestBase> entityRequests;
				// A URL with no entry, for example after CancelAllRequests, notifies nobody.
				_requests.TryGetValue(url, out entityRequests);
				if (entityRequests != null)
				{
					for (int i = 0; i < entityRequests.Count; ++i)
					{
						// Every caller receives the same stream instance, in the order the callers
						// were added.
						entityRequests[i].Notify(stream, e);
					}
					// Removing the key means a later AddRequest for this URL starts a fresh
					// download.
					_requests.Remove(url);
				}
			}
		}
		
		public void AddRequest ( DataRequest request )
		{
			lock (_requests)
			{
				if (!_requests.ContainsKey(request.Url))
				{
					List<RequestBase> entityRequests = new List<RequestBase>(){request};
					_requests.Add(request.Url, entityRequests);
				}
				else
				{
					List<RequestBase> entityRequests = _requests[request.Url];
					entityRequests.Add(request);
				}
			
				// Deduplicates downloads: a caller for a URL already pending or running only joins
				// the list, so two requests for one URL make a single HTTP call.
				if (!_requestController.HasRequest(request.Url))
				{
					_requestController.AddRequest(request.Url);
				}
			}
		}
		
		public void AddRequest<T>( EntityRequest<T> request ) where T : EntityBase
		{
			lock (_requests)
			{
				if (!_requests.ContainsKey(request.Url))
				{
					List<RequestBase> entityRequests = new List<RequestBase>(){request};
					_requests.Add(request.Url, entityRequests);
				}
				else
				{
					List<RequestBase> entityRequests = _requests[request.Url];
					entityRequests.Add(request);
				}
			
				if (!_requestController.HasRequest(request.Url))
				{
					_requestController.AddRequest(request.Url);
				}
			}
		}

		public void CancelRequest<T> ( EntityRequest<T> request ) where T : EntityBase
		{
			lock (_requests)
			{
				if (_requests.ContainsKey(request.Url))
				{
					List<RequestBase> entityRequests = _requests[request.Url];
					// Only detaches the caller; the download continues, and the remaining list,
					// even if empty, is removed when it finishes.
					if (entityRequests.IndexOf(request) != -1)
					{
						entityRequests.Remove(request);
					}
				}
			}
		}
		
		public void CancelRequest ( DataRequest request )
		{
			lock (_requests)
			{
				if (_requests.ContainsKey(request.Url))
				{
					List<RequestBase> entityRequests = _requests[request.Url];
					if (entityRequests.IndexOf(request) != -1)
					{
						entityRequests.Remove(request);
					}
				}
			}
		}
		
		/// <summary>
		/// Cancels all requests.
		/// </summary>
		public void CancelAllRequests ()
		{
			lock (_requests)
			{
				// The map is cleared first, so callbacks from aborted downloads find no callers to
				// notify.
				_requests.Clear();
				_requestController.CancelAllRequests();
			}
		}
	}
}
