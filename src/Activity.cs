/*
 * Lists the user actions reported to the script manager.
 */
namespace CalbeTix
{
	public enum Activity
	{
		Show,
		Hide,
		Exit
	}
}
