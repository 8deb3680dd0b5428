/*
 * Keeps upgrade installers in the common application-data folder, named from a fixed prefix, the
 * version and ".exe". DownloadIfNecessary deletes earlier prefixed files, fetches a newer version
 * under a temporary extension and then renames it. InstallationRequired, called at startup, picks
 * the highest-versioned installer and asks the user. It leaves that path in localUpgradeName for
 * Install, which runs it with "/SILENT". Versions are compared by stripping the prefix and
 * extension from a file name and parsing the rest.
 */
namespace CalbeTix
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Windows.Forms;

	public class UpgradeManager
	{
		private string localUpgradeName;
		private const string DownloadingExtension = "uncompleted";
		private const string Extension = "exe";
		private const string FileNamePrefix = "IO98AF9U";

		public void DownloadIfNecessary(IUpgradeData data)
		{
			string currentVersion = Sidekick.GetVersion().ToString();
			// The version becomes part of a path, so a version with characters invalid in file
			// names is ignored.
			if (data.Version != null && data.Version.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return;
			MakeLocalUpgradeName(data.Version);
			if (IsNew(currentVersion, data.Version))
			{
				// An installer already stored under the final name is not fetched again.
				if (AlreadyDownloaded()) return;
				ClearAnyPreviousDownloads();
				Download(data.UpgradeLink, Path.ChangeExtension(localUpgradeName, DownloadingExtension));
			}
		}

		public bool InstallationRequired()
		{
			string downloadedUpgradeName = GetUpgradeFileNameIfExist();
			if (string.IsNullOrEmpty(downloadedUpgradeName)) return false;
			MakeLocalUpgradeName(Sidekick.GetVersion().ToString());
			if (!IsNew(localUpgradeName, downloadedUpgradeName)) return false;
			localUpgradeName = downloadedUpgradeName;
			DialogResult result = MessageBox.Show("Istnieje nowa wersja aplikacji CalbeTix. Czy chcesz ją teraz zainstalować?",
					"CalbeTix – AKTUALIZACJA", MessageBoxButtons.YesNo);
			return result == DialogResult.Yes;
		}

		public void Install()
		{
			Process.Start(localUpgradeName, "/SILENT");
		}

		private static string GetUpgradeFileNameIfExist()
		{
			var listOfFiles = Directory.EnumerateFiles(Sidekick.CommonApplicationData, FileNamePrefix + @"*." + Extension, SearchOption.TopDirectoryOnly);
			// Names that do not parse give null, which sorts before every real version.
			return listOfFiles.OrderBy(VersionOf).LastOrDefault();
		}

		private static void ClearAnyPreviousDownloads()
		{
			var listOfFiles = Directory.EnumerateFiles(Sidekick.CommonApplicationData, FileNamePrefix + @"*", SearchOption.TopDirectoryOnly);
			foreach (var file in listOfFiles)
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception) { Sidekick.DoNothing(); }
			}
		}

		private bool AlreadyDownloaded()
		{
			return File.Exists(localUpgradeName);
		}

		private static bool IsNew(string currentVersion, string version)
		{
			return VersionOf(currentVersion) < VersionOf(version);
		}

		private static Version VersionOf(string versionOrFileName)
		{
			// A bare version string passes through unchanged, since it holds neither the prefix
			// nor the extension.
			Version.TryParse(Path.GetFileName(versionOrFileName)?.Replace(FileNamePrefix, string.Empty).Replace("." + Extension, string.Empty), out Version version);
			return version;
		}

		private void MakeLocalUpgradeName(string version)
		{
			localUpgradeName = Path.Combine(Sidekick.CommonApplicationData, FileNamePrefix + version + "." + Extension);
		}

		private void Download(string address, string destination)
		{
			using (WebClient client = new WebClient())
			{
				client.DownloadFile(new Uri(address), destination);
			}
			// The file takes its ".exe" name only after the download finishes, so a partial file
			// never matches the installer search.
			File.Move(destination, localUpgradeName);
		}
	}
}
