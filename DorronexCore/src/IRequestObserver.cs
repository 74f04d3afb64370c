/*
 * Callback that receives a loaded entity, or the exception from loading.
 */
using System;

namespace Dorronex.Core
{
	public interface IRequestObserver<T>
	{
		void RequestLoadingFinished (T entity, Exception e);
	}
}
