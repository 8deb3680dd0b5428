/*
 * Gathers small application-wide helpers: a shared data folder, the assembly description and the
 * assembly version.
 */
namespace CalbeTix
{
	using System;
	using System.IO;
	using System.Reflection;

	public static class Sidekick
	{
		/// <summary>
		/// Creates the CalbeTix folder under the machine-wide application data folder if it is
		/// absent, on every read, then returns its full path.
		/// </summary>
		public static string CommonApplicationData => Directory.CreateDirectory(
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalbeTix")).FullName;

		public static string GetApplicationDescription()
		{
			return typeof(Sidekick).Assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description;
		}

		public static Version GetVersion()
		{
			return typeof(Sidekick).Assembly.GetName().Version;
		}

		public static void DoNothing()
		{
		}
	}
}
