using System;
using System.IO;

namespace Dorronex.Core
{
	/// <summary>
	/// Request base.
	/// </summary>
	public abstract class RequestBase
	{
		/// <summary>
		/// Notify the specified stream.
		/// </summary>
		/// <param name="stream">Stream.</param>
		internal abstract void Notify ( MemoryStream stream, Exception e );
	}
}
