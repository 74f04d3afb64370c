/*
 * Performs one HTTP GET with ETag revalidation. A cached ETag is sent as If-None-Match, a
 * successful body is copied into memory and cached when it carries an ETag, and a 304 replays the
 * cached body. The outcome goes to the handler passed to Start, on the thread that completes the
 * asynchronous call.
 */
using System;
using System.Net;
using System.IO;
using Android.OS;

namespace Dorronex.Core
{
	/// <summary>
	/// Request.
	/// </summary>
	public class RequestInternal
	{
		public delegate void OnRequestFinished(Uri url, MemoryStream stream, Exception ex);

		private HttpWebRequest _request;

		public Uri Url { get; private set; }
		
		public OnRequestFinished RequestFinishedHandler { get; private set; }

		internal RequestInternal(Uri url)
		{
			Url = url;
		}

		public void Start ( OnRequestFinished requestFinished )
		{
			// start call
			RequestFinishedHandler = requestFinished;

			// The handler is stored before the request is created so the callback can reach it;
			// until Start runs, Cancel has nothing to abort.
			_request = (HttpWebRequest)WebRequest.Create(Url);
			CacheManager cache = CacheManager.Instance;
			var cachedResponse = cache.CachedResponse(Url);		
			if (cachedResponse != null)
			{	
				// The header is only set when a cached entry exists, which lets the server answer
				// 304.
				_request.Headers[HttpRequestHeader.IfNoneMatch] = cachedResponse.ETag;
				_request.UserAgent = "dorronex";
			}
			_request.BeginGetResponse(new AsyncCallback((IAsyncResult r) => {
				try
				{	
					HttpWebResponse response = (HttpWebResponse)(_request.EndGetResponse(r));
					using (var stream = response.GetResponseStream())					
					{
						using (MemoryStream ms = new MemoryStream())
						{
							// Copies the body in 4096-byte chunks until Read returns 0.
							byte[] bytes = new byte[4096];
							int length;
						  	while ((length = stream.Read(bytes, 0, bytes.Length)) > 0) 
						  	{
						      	ms.Write(bytes, 0, length);
						    }

							// save etag
							string etag = response.Headers["ETag"];
							// Responses without an ETag are still passed on but are not cached.
							if (etag != null)
							{
								cache.CacheResponse(Url, etag, ms);
							}
							// Writing left the position at the end, so it is rewound for readers.
							ms.Position = 0;
							// Notify runs inside the using blocks, so the handler must finish
							// reading before they dispose the stream.
							Notify( ms, null );
						}
											
					}
				}
				catch ( WebException ex ) {
					// HttpWebRequest reports non-success statuses, 304 included, as a
					// WebException, so the not-modified case is handled here.
					HttpWebResponse errorResponse = (HttpWebResponse)ex.Response;

					if ((errorResponse != null) && (errorResponse.StatusCode == HttpStatusCode.NotModified))					
					{
				    	// 304
						MemoryStream responseFromCache = cachedResponse.ResponseStream;
						Notify( responseFromCache, null );						
					}
					else
					{
			        	// Failed
			        	Console.WriteLine("{0}: {1}", Url, ex.Message);
						Notify( null, ex );
					}
					if (errorResponse != null)
						errorResponse.Close();
				}
				catch ( Exception ex ) {
					// Other failures, such as I/O errors while reading, report a null stream
					// together with the exception.
					Notify( null, ex );
				}					
			}), null);
		}

		private void Notify( MemoryStream responseStream, Exception e )
		{
			RequestFinishedHandler( Url, responseStream, e );
		}
		
		public void Cancel()
		{
			if (_request != null)
			{
				// Aborting makes EndGetResponse in the callback throw a WebException with no
				// response, which is reported as a failure.
				_request.Abort();
			}
		}
	}
}
