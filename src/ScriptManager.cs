/*
 * Hosts a borderless window with no taskbar button on the right edge of a chosen screen, filled by
 * a browser whose script can call this object's public members. A per-user registry flag either
 * keeps the window topmost or sends it behind other windows. Each window message goes first to an
 * optional supplement, then to normal handling.
 */
namespace CalbeTix
{
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	[ComVisible(true)]
	public class ScriptManager
	{
		private readonly bool desktopEmbeded;
		private readonly ScriptForm form;
		private readonly WebBrowser webBrowser;

		public static Screen UseScreen { get; set; } = Screen.PrimaryScreen;

		public IWindowProcedureSuplement WindowProcedureSuplement { get; set; }

		public ScriptManager(int width)
		{
			desktopEmbeded = SharedRepository.GetDesktopEmbeded();
			form = new ScriptForm(this) {
				Text = MutexManager.Name,
				FormBorderStyle = FormBorderStyle.None,
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.Manual,
				TopMost = !desktopEmbeded
			};
			Rectangle area = UseScreen.WorkingArea;
			if (width > 0) form.Width = width;
			// A width of zero or less keeps the form's default width; e.g. width 250 on a working
			// area ending at x=1920 puts the left edge at 1670, spanning the full height.
			form.Bounds = new Rectangle(area.Right - form.Width, area.Top, form.Width, area.Height);
			webBrowser = new WebBrowser { Dock = DockStyle.Fill, ObjectForScripting = this };
			form.Controls.Add(webBrowser);
		}

		public void Use(string url)
		{
			// Navigates only on first use, so showing the window again keeps the loaded page.
			if (webBrowser.Document == null) webBrowser.Navigate(url);
			form.Show();
			if (desktopEmbeded) form.SendToBack();
			else form.Activate();
		}

		public void RegisterActivity(Activity activity)
		{
			webBrowser.Document?.InvokeScript("registerActivity", new object[] { activity.ToString() });
		}

		public void Hide()
		{
			form.Hide();
		}

		public void Done()
		{
			form.Dispose();
		}

		private class ScriptForm : Form
		{
			private readonly ScriptManager scriptManager;

			public ScriptForm(ScriptManager scriptManager)
			{
				this.scriptManager = scriptManager;
			}

			protected override void WndProc(ref Message message)
			{
				// The supplement can inspect or change the message before the form processes it.
				scriptManager.WindowProcedureSuplement?.WndProc(ref message);
				base.WndProc(ref message);
			}
		}
	}
}
