/*
 * Request for a URL whose raw response stream, or error, is raised to subscribers on the Android
 * main looper rather than on the thread that called Notify.
 */
using System;
using System.IO;
using Android.OS;

namespace Dorronex.Core
{
	/// <summary>
	/// Data request.
	/// </summary>
	public class DataRequest : RequestBase
	{
		public Uri Url { get; private set; }
		
		public event EventHandler<RequestFinishedEventArgs> RequestFinishedEventHandler = null;
		
		public DataRequest ( Uri url )
		{
			Url = url;
		}

		internal override void Notify (MemoryStream stream, Exception e)
		{
			// Subscribers are checked when the post runs on the main thread, not when Notify is
			// called, so a handler added in between still receives the result.
			new Handler(Looper.MainLooper).Post(()=>{
				
				if ( this.RequestFinishedEventHandler != null ) {
					var args = new RequestFinishedEventArgs( stream, e );
					RequestFinishedEventHandler( this, args );
				}
			});
		}
	}
}
