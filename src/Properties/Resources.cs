/*
 * Builds a new Icon from the embedded 16x16 resource on every access.
 */
namespace CalbeTix.Properties
{
	using System.Drawing;

	internal static class Resources
	{
		internal static Icon icon16x16 => new Icon(typeof(Resources).Assembly.GetManifestResourceStream("CalbeTix.Properties.icon16x16.ico"));
	}
}
