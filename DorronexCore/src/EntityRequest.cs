/*
 * Carries request results to subscribers, with the plain args holding a raw stream and the generic
 * args a parsed entity. EntityRequest builds that entity from the response on the calling thread,
 * then raises its event on the Android main looper.
 */
using System;
using System.IO;
using Android.OS;

namespace Dorronex.Core
{
	/// <summary>
	/// Request finished event args.
	/// </summary>
	public class RequestFinishedEventArgs : EventArgs
	{
		public MemoryStream Stream;
		public Exception Exception;
		
		public RequestFinishedEventArgs ( MemoryStream stream, Exception exception )
		{
			Stream = stream;
			Exception = exception;
		}
	}

	/// <summary>
	/// Request finished event args.
	/// </summary>
	public class RequestFinishedEventArgs<T> : EventArgs where T : EntityBase
	{
		public T Entity = default(T);
		public Exception Exception;
		
		public RequestFinishedEventArgs ( T entity, Exception exception )
		{
			Entity = entity;
			Exception = exception;
		}
		
		public override string ToString ()
		{
			return string.Format("[RequestFinishedEventArgs: {0}, {1}]", Entity, Exception);
		}
	}

	
	/// <summary>
	/// Entity request.
	/// </summary>
	public class EntityRequest<T> : RequestBase where T : EntityBase
	{
		public Uri Url { get; private set; }
		
		public event EventHandler<RequestFinishedEventArgs<T>> RequestFinishedEventHandler = null;
		
		public EntityRequest ( Uri url )
		{
			Url = url;
		}

		internal override void Notify (MemoryStream stream, Exception e)
		{
			// A null stream means the download failed, so the entity stays null and the exception
			// travels alone.
			T entity = null;
			if (stream != null)
			{
				// The stream for one URL is shared by every waiting request, and each parse reads
				// to its end, so it is rewound before each entity is built.
				stream.Position = 0;
				// T needs a public constructor that takes a MemoryStream; otherwise CreateInstance
				// throws MissingMethodException.
				entity = (T)Activator.CreateInstance(typeof(T), stream);
			}

			new Handler(Looper.MainLooper).Post(()=>{
				
				// Subscribers are checked when the post runs, and with none the built entity is
				// dropped.
				if ( this.RequestFinishedEventHandler != null ) {
					if (stream != null) {
						stream.Flush();
					}
					var args = new RequestFinishedEventArgs<T>( entity, e );
					RequestFinishedEventHandler( this, args );
				}
			});
		}
	}
}
