/*
 * Module kinds, numbered upward from 1, which is Unknown.
 */
namespace Dorronex.Core
{
	public enum ModuleType
	{
		Unknown = 1,
		ImageText,
		Collection,
		Music,
		News,
		Photo,
		Video,
		AppInfo,
		Agenda,
		Comments,
		Store,
		Link,
		Competition,
	}
}
