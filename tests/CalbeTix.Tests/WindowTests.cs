/*
 * Tests the panel window's lifecycle and placement, finding it as the most recently opened form
 * titled with the assembly name. Parallel runs are disabled because the tests share that window,
 * the mutex and the registry setting.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalbeTix.Tests
{
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	public class WindowTests
	{
		internal static Form Window => Application.OpenForms.Cast<Form>().Last(form => form.Text == MutexManager.Name);

		[Fact]
		public void StartShowsWindowAndExitClosesIt()
		{
			var context = new ThisApplicationContext(new UpgradeManager(), new string[0]);
			Form window = Window;
			Assert.True(window.Visible);
			context.ExitThread();
			Assert.True(window.IsDisposed);
		}

		[Fact]
		public void WindowStandsAtRightEdgeWithGivenWidth()
		{
			var scriptManager = new ExtendedScriptManager(new UpgradeManager(), 250);
			try
			{
				scriptManager.Use("about:blank");
				Rectangle area = ScriptManager.UseScreen.WorkingArea;
				Assert.True(Window.Visible);
				// Expected bounds follow the right-edge rule: the left edge at area.Right minus
				// 250, and the full working-area height.
				Assert.Equal(new Rectangle(area.Right - 250, area.Top, 250, area.Height), Window.Bounds);
				scriptManager.Hide();
				Assert.False(Window.Visible);
			}
			finally
			{
				scriptManager.Done();
			}
		}
	}
}
