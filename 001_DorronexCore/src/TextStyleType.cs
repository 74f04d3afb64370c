namespace Dorronex.Core
{
	public enum TextStyleType
	{
		/// <summary>
		/// Values run from 0 to 15 in this order; inserting a member shifts every later value.
		/// </summary>
		Font1,
		Font2,
		Font3,
		Font4,
		Font4Selected,
		FontSub,
		FontTextLink,
		FontIcon,
		FontHeading,
		FontPlayerTitle,
		FontPlayerTime,
		FontComment,
		FontCommentHeader,
		FontCommentCounter,
		FontImageTitle,
		FontImageDetails,
	}
}
