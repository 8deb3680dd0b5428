namespace CalbeTix.Tests
{
	using System;
	using System.IO;
	using Xunit;

	public class UpgradeTests : IDisposable
	{
		private readonly string installer = Path.GetTempFileName();

		private static string[] Downloads => Directory.GetFiles(Sidekick.CommonApplicationData, "IO98AF9U*");

		public void Dispose()
		{
			File.Delete(installer);
			Array.ForEach(Downloads, File.Delete);
		}

		private void Upgrade(string version)
		{
			var scriptManager = new ExtendedScriptManager(new UpgradeManager(), 0) { Version = version, UpgradeLink = new Uri(installer).AbsoluteUri };
			scriptManager.Upgrade();
			scriptManager.Done();
		}

		[Fact]
		public void NewerVersionIsDownloaded()
		{
			File.WriteAllText(installer, "instalator");
			Upgrade("9.0.0.0");
			Assert.Equal("instalator", File.ReadAllText(Path.Combine(Sidekick.CommonApplicationData, "IO98AF9U9.0.0.0.exe")));
		}

		[Fact]
		public void NothingIsDownloadedOrInstalledWithoutNewerVersion()
		{
			Upgrade(Sidekick.GetVersion().ToString());
			Upgrade("9.0/0.0");
			Assert.Empty(Downloads);
			Assert.False(new UpgradeManager().InstallationRequired());
		}
	}
}
