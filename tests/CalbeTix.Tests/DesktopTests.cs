/*
 * Checks that the panel is topmost only when it is not embedded in the desktop, using the stored
 * setting for each case.
 */
namespace CalbeTix.Tests
{
	using Xunit;

	public class DesktopTests
	{
		[Fact]
		public void IntegratedWindowIsNotTopMost()
		{
			bool found = SharedRepository.GetDesktopEmbeded();
			try
			{
				foreach (bool desktopEmbeded in new[] { true, false })
				{
					SharedRepository.SetDesktopEmbeded(desktopEmbeded);
					var scriptManager = new ScriptManager(0);
					scriptManager.Use("about:blank");
					Assert.Equal(!desktopEmbeded, WindowTests.Window.TopMost);
					scriptManager.Done();
				}
			}
			finally
			{
				// Puts back the user's prior setting even when an assertion fails.
				SharedRepository.SetDesktopEmbeded(found);
			}
		}
	}
}
