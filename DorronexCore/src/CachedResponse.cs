/*
 * Serializable cache entry that pairs an ETag with a response body, keeping the body as a byte
 * array and handing it out as a new stream on each read.
 */
using System;
using System.IO;

namespace Dorronex.Core
{
	/// <summary>
	/// Cache entity.
	/// </summary>
	[Serializable]
	public class CachedResponse
	{
		private byte[] _responseData;
		
		public string ETag { get; private set; }
		public MemoryStream ResponseStream {
			get {
				// Each get returns a new MemoryStream at position 0, so callers never share a read
				// position.
				return new MemoryStream(_responseData);
			}
			private set {
				// ToArray copies the stream's whole contents whatever its current Position is.
				_responseData = value.ToArray();
			}
		}

		public CachedResponse (string tag, MemoryStream stream)
		{				
			if (tag == null || stream == null)
			{
				throw new Exception("Etag and MemoryStream are required.");
			}
			ETag = tag;
			ResponseStream = stream;
		}
	}
}
