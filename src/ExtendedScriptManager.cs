/*
 * Adds upgrade fields that page script can set on the scriptable panel, and hands them to an
 * upgrade manager.
 */
namespace CalbeTix
{
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class ExtendedScriptManager : ScriptManager, IUpgradeData
	{
		private readonly UpgradeManager upgradeManager;

		public ExtendedScriptManager(UpgradeManager upgradeManager, int width) : base(width)
		{
			this.upgradeManager = upgradeManager;
		}

		public string[] AppParameters { get; set; }

		public string UpgradeLink { get; set; }

		public string Version { get; set; }

		public void Upgrade()
		{
			// Passes this object, carrying its version and link, to the manager.
			upgradeManager.DownloadIfNecessary(this);
		}
	}
}
