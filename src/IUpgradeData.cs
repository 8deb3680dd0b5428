/*
 * Carries an upgrade's version string and download link.
 */
namespace CalbeTix
{
	public interface IUpgradeData
	{
		string UpgradeLink { get; set; }
		string Version { get; set; }
	}
}
