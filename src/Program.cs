/*
 * Starts the tray application: only one instance runs, a downloaded newer installer is offered
 * before any UI, and ThisApplicationContext then runs until exit. A display-settings change sets a
 * restart flag and exits, so the executable launches itself again after the mutex is released.
 */
namespace CalbeTix
{
	using System;
	using System.Diagnostics;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
	using Microsoft.Win32;

	internal static class Program
	{
		private static bool restartApplication;

		[STAThread]
		private static void Main(string[] parameters)
		{
			// The desktop-embedding toggle relaunches with "delay" just before exiting, so this
			// pause lets the old process release the mutex first.
			if (parameters.Any() && parameters[0] == "delay") Thread.Sleep(1500);
			if (!MutexManager.SingleInstance.Start())
			{
				// A second instance quits only if signalling the first one succeeded; otherwise it
				// starts normally.
				if (MutexManager.SingleInstance.ShowFirstInstance()) return;
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			var upgradeManager = new UpgradeManager();
			if (upgradeManager.InstallationRequired())
			{
				// The mutex is released before the installer runs.
				MutexManager.SingleInstance.Stop();
				upgradeManager.Install();
				return;
			}
			try
			{
				SystemEvents.DisplaySettingsChanged += Reboot;
				Application.Run(new ThisApplicationContext(upgradeManager, parameters));
			}
			catch (Exception e)
			{
				string message = e.Message;
				while ((e = e.InnerException) != null)
				{
					message += "\n" + e.Message;
				}
				MessageBox.Show(message, "Nieoczekiwane zakończenie programu", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			MutexManager.SingleInstance.Stop();
			if (restartApplication) Process.Start(Application.ExecutablePath);
		}

		private static void Reboot(object sender, EventArgs e)
		{
			restartApplication = true;
			Application.Exit();
		}
	}
}
