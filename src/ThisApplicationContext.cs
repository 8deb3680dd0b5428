/*
 * Runs the tray icon and its menu and drives an ExtendedScriptManager that shows or hides the user
 * interface at the configured URL. Configuration is read, and the screen is set on ScriptManager,
 * before the script manager is built. Each show, hide or exit is reported through
 * RegisterActivity; exiting also calls Done and hides the tray icon. Toggling desktop embedding
 * saves the flag, starts a delayed new process and ends this one.
 */
namespace CalbeTix
{
	using System;
	using System.ComponentModel;
	using System.Configuration;
	using System.Diagnostics;
	using System.Windows.Forms;
	using CalbeTix.Properties;

	public class ThisApplicationContext : ApplicationContext, IWindowProcedureSuplement
	{
		private string serviceUrl;
		private bool useOtherMonitor;
		private NotifyIcon notifyIcon;
		private IContainer components;
		private ExtendedScriptManager scriptManager;
		private readonly UpgradeManager upgradeManager;

		public ThisApplicationContext(UpgradeManager upgradeManager, string[] parameters)
		{
			this.upgradeManager = upgradeManager;
			InitializeContext(parameters);
		}

		private void InitializeContext(string[] parameters)
		{
			components = new Container();
			notifyIcon = new NotifyIcon(components) {
				ContextMenuStrip = new ContextMenuStrip(),
				Icon = Resources.icon16x16,
				Text = Sidekick.GetApplicationDescription(),
				Visible = true
			};
			notifyIcon.DoubleClick += ShowUserInterface;
			notifyIcon.MouseUp += notifyIcon_MouseUp;
			BuildMenu();
			LoadConfiguration();
			// Any non-empty "monitor" setting selects the second screen, but only when more than
			// one screen exists.
			if (useOtherMonitor && Screen.AllScreens.Length > 1)
				ScriptManager.UseScreen = Screen.AllScreens[1];
			// A missing or non-numeric "width" setting passes 0.
			scriptManager = new ExtendedScriptManager(upgradeManager, int.TryParse(ConfigurationManager.AppSettings["width"], out int width) ? width : 0) {
				AppParameters = parameters,
				WindowProcedureSuplement = this
			};
			ShowUserInterface();
		}

		protected override void Dispose(bool disposing)
		{
			// The tray icon was added to this container, so it is disposed here.
			if (disposing) components?.Dispose();
		}

		private void BuildMenu()
		{
			bool desktopEmbeded = SharedRepository.GetDesktopEmbeded();
			notifyIcon.ContextMenuStrip.Items.Add(MakeMenuItem("Pokaż", ShowUserInterface));
			notifyIcon.ContextMenuStrip.Items.Add(MakeMenuItem("Ukryj", HideUserInterface));
			notifyIcon.ContextMenuStrip.Items.Add(new ToolStripSeparator());
			var item = MakeMenuItem("Integruj z pulpitem", ChangeDesktopEmbeded);
			item.CheckState = desktopEmbeded ? CheckState.Checked : CheckState.Unchecked;
			notifyIcon.ContextMenuStrip.Items.Add(item);
			notifyIcon.ContextMenuStrip.Items.Add(new ToolStripSeparator());
			notifyIcon.ContextMenuStrip.Items.Add(MakeMenuItem("&Zakończ", Exit));
		}

		private static ToolStripMenuItem MakeMenuItem(string displayText, EventHandler eventHandler)
		{
		    var toolStripMenuItem = new ToolStripMenuItem(displayText);
		    if (eventHandler != null)
		    {
		        toolStripMenuItem.Click += eventHandler;
		    }
		    return toolStripMenuItem;
		}

		private void ShowUserInterface(object sender, EventArgs e)
		{
			ShowUserInterface();
		}

		private void HideUserInterface(object sender, EventArgs e)
		{
			HideUserInterface();
		}

		private void ChangeDesktopEmbeded(object sender, EventArgs e)
		{
			// Flips both the check mark and the stored flag, then relaunches with "delay" so the
			// new process waits until this one has exited.
			if (!(sender is ToolStripMenuItem item)) return;
			var desktopEmbeded = item.CheckState == CheckState.Checked;
			item.CheckState = desktopEmbeded ? CheckState.Unchecked : CheckState.Checked;
			SharedRepository.SetDesktopEmbeded(!desktopEmbeded);
			Process.Start(Application.ExecutablePath, "delay");
			scriptManager.RegisterActivity(Activity.Exit);
			ExitThread();
		}

		private void notifyIcon_MouseUp(object sender, MouseEventArgs e)
		{
			// Only left clicks show the UI; right clicks open the context menu.
			if (e.Button == MouseButtons.Left) ShowUserInterface();
		}

		public void WndProc(ref Message message)
		{
			// This is the message a second instance sends to bring the first forward.
			if (message.Msg == MutexManager.ShowFirstInstanceMessage) ShowUserInterface();
		}

		private void ShowUserInterface()
		{
			// Use receives the URL on every show, before the Show activity is reported.
			scriptManager.Use(serviceUrl);
			scriptManager.RegisterActivity(Activity.Show);
		}

		private void HideUserInterface()
		{
			// The Hide activity is reported before the UI is hidden.
			scriptManager.RegisterActivity(Activity.Hide);
			scriptManager.Hide();
		}

		private void Exit(object sender, EventArgs e)
		{
			scriptManager.RegisterActivity(Activity.Exit);
			ExitThread();
		}

		protected override void ExitThreadCore()
		{
			// scriptManager is still null if exit happens before InitializeContext creates it.
			scriptManager?.Done();
			notifyIcon.Visible = false;
			base.ExitThreadCore();
		}

		private void LoadConfiguration()
		{
            // A missing "url" setting leaves serviceUrl null, and Use receives it as is.
            serviceUrl = ConfigurationManager.AppSettings["url"];
			useOtherMonitor = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["monitor"]);
		}
	}
}
