/*
 * Two values that separate upcoming agenda entries from past ones.
 */
namespace Dorronex.Core
{
	public enum AgendaType
	{
		Future,
		Past
	}
}
