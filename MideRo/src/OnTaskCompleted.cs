/*
 * Declares a callback contract reporting a finished task's provider number.
 */
namespace MideRo
{
	interface OnTaskCompleted
	{
		void OnTaskCompleted(int provider);
	}

}
