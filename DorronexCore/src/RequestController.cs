/*
 * Throttles downloads: URLs wait in a pending queue, and at most four run at once. Each finished
 * request reports through the handler given at construction, then leaves the running queue and
 * pulls in the next pending one. Each queue locks its own list, and a separate lock makes the
 * capacity check and the move from pending to running a single step.
 */
using System;
using System.Collections.Generic;

namespace Dorronex.Core
{		
	internal sealed class RequestController
	{
		// wrapper around List! order is important
		private class RequestQueue
		{
			/// <summary>
			/// Kept in FIFO order: Enqueue appends and Dequeue takes index 0.
			/// </summary>
			private List<RequestInternal> _requests = new List<RequestInternal>();
			private object _sync = new object();

			public int Count {
				get {
					lock(_sync) {
						return _requests.Count;
					}
				}
			}

			public void Clear() {
				lock(_sync) {
					foreach (RequestInternal request in _requests) {
						// Cancel aborts requests that have started; ones not yet started are
						// simply dropped when the list is cleared.
						request.Cancel();
					}
					_requests.Clear();
				}
			}

			public void Enqueue(RequestInternal request)
			{
				lock(_sync) {
					if (request != null) {
						_requests.Add(request);
					}
				}
			}

			public void Remove(RequestInternal request) {
				lock(_sync) {
					if (request != null && _requests.Contains(request)) {
						_requests.Remove(request);
					}
				}
			}
			
			public RequestInternal GetRequest(Uri url) {
				RequestInternal request = null;
				lock(_sync) {
					foreach (RequestInternal r in _requests) {
						// The first match by Uri equality wins; Enqueue does not check for
						// duplicates.
						if (r.Url.Equals(url)) {
							request = r;
							break;
						}
					}
				}
				return request;
			}

			public RequestInternal Dequeue()
			{
				lock(_sync) {
					RequestInternal request = _requests.Count > 0 ? _requests[0] : null;
					if (request != null) {
						_requests.Remove(request);
					}
					return request;
				}
			}
		}
		
		public delegate void OnRequestFinished(Uri url, System.IO.MemoryStream stream, Exception ex);
		/// <summary>
		/// Caps the running queue: with four running, AddRequest only queues, and the fifth starts
		/// when one finishes.
		/// </summary>
		private const int _maxConcurrentRequests = 4;
		
		public OnRequestFinished RequestFinishedHandler { get; private set; }
		
		private RequestQueue _pendingRequests = new RequestQueue();
		private RequestQueue _currentRequests = new RequestQueue();
		private object _startSync = new object();

		public RequestController(OnRequestFinished finishedHandler)
		{
			RequestFinishedHandler = finishedHandler;
		}
		
		public int RequestCount ()
		{
			// Counts pending requests only; running ones are not included.
			return _pendingRequests.Count;
		}

		public void CancelAllRequests ()
		{
			_pendingRequests.Clear();
			_currentRequests.Clear();
		}

		public void RemoveRequest (Uri url) {
			// Only pending requests are removed, so one already running carries on; an unknown URL
			// yields null, which Remove ignores.
			RequestInternal request = _pendingRequests.GetRequest(url);
			_pendingRequests.Remove(request);
		}
		
		/// <summary>
		/// Adds the request.
		/// </summary>
		/// <param name="url">The url.</param>
		public void AddRequest (Uri url) {
			RequestInternal request = new RequestInternal(url);
			_pendingRequests.Enqueue(request);
			StartNextRequest();
		}

		public bool HasRequest (Uri url) {
			RequestInternal pending = _pendingRequests.GetRequest(url);
			RequestInternal current = _currentRequests.GetRequest(url);
			return pending != null || current != null;
		}
		
		/// <summary>
		/// Starts the next request.
		/// </summary>
		private void StartNextRequest ()
		{
			RequestInternal request;
			// Without this lock, two threads could both see three running and both start one,
			// exceeding the cap.
			lock(_startSync) {
				if (_currentRequests.Count >= _maxConcurrentRequests || _pendingRequests.Count == 0) {
					return;
				}
				
				request = _pendingRequests.Dequeue();
				_currentRequests.Enqueue(request);
			}
			
			// start the new request
			request.Start(new RequestInternal.OnRequestFinished((Uri url, System.IO.MemoryStream stream, Exception e) => {
				// This runs on the response thread, and the request still counts as running while
				// the handler runs. It is then removed, and one pending request is started to take
				// its place.
				RequestFinishedHandler(url, stream, e);
				_currentRequests.Remove(request);
				StartNextRequest();
			}));
		}
	}
}
