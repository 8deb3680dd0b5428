/*
 * Stores the desktop-embedded setting as a value under a per-user registry key.
 */
namespace CalbeTix
{
	using Microsoft.Win32;

	public static class SharedRepository
	{
		private const string KeyName = @"Software\CalbeTix";
		private const string DesktopEmbededName = "DesktopEmbeded";

		public static bool GetDesktopEmbeded()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
			{
				// Yields false when the key or value is missing or the value is not a 32-bit
				// integer; any nonzero number means true.
				return key?.GetValue(DesktopEmbededName) is int value && value != 0;
			}
		}

		public static void SetDesktopEmbeded(bool desktopEmbeded)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
			{
				key.SetValue(DesktopEmbededName, desktopEmbeded ? 1 : 0);
			}
		}
	}
}
