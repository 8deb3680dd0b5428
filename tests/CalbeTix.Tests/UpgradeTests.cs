/*
 * Tests that an upgrade downloads a newer installer into the shared data folder, skips an equal or
 * malformed version, and compares versions by number. A temporary file serves as the installer,
 * linked through a file URI, and Dispose removes it along with every downloaded file.
 */
namespace CalbeTix.Tests
{
	using System;
	using System.IO;
	using System.Reflection;
	using Xunit;

	public class UpgradeTests : IDisposable
	{
		private readonly string installer = Path.GetTempFileName();

		/// <summary>
		/// Matches the files whose names begin with the prefix used in the expected download name.
		/// </summary>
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
			// The running version itself is not newer, so this call should download nothing.
			Upgrade(Sidekick.GetVersion().ToString());
			Upgrade("9.0/0.0");
			Assert.Empty(Downloads);
			Assert.False(new UpgradeManager().InstallationRequired());
		}

		[Theory]
		[InlineData("1.9.0.0", "1.10.0.0")]
		[InlineData("/usr/share/CalbeTix/IO98AF9U1.9.0.0.exe", "/usr/share/CalbeTix/IO98AF9U1.10.0.0.exe")]
		public void VersionsAreComparedByNumber(string older, string newer)
		{
			// IsNew is private and static, so it is reached through reflection.
			var isNew = typeof(UpgradeManager).GetMethod("IsNew", BindingFlags.NonPublic | BindingFlags.Static);
			Assert.True((bool)isNew.Invoke(null, new object[] { older, newer }));
			Assert.False((bool)isNew.Invoke(null, new object[] { newer, older }));
		}
	}
}
