/*
 * Android activity base holding an app id and a module item, both set once by its constructor.
 */
using Android.App;

namespace Dorronex.Core
{
	public class BaseActivity : Activity
	{
		public int AppId {
			get;
			private set;
		}

		public ModuleItem Module {
			get;
			private set;
		}

		public BaseActivity (int appId, ModuleItem module)
		{
			AppId = appId;
			Module = module;
		}
	}
}
