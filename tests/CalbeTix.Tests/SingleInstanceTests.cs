/*
 * Tests the single-instance mutex, and that the first-instance message makes the application
 * context show its hidden window again.
 */
namespace CalbeTix.Tests
{
	using System;
	using System.Windows.Forms;
	using Xunit;

	public class SingleInstanceTests
	{
		[Fact]
		public void OnlyFirstInstanceStarts()
		{
			var second = new MutexManager();
			try
			{
				Assert.True(MutexManager.SingleInstance.Start());
				// A second manager finds the mutex already created and does not own it, even in
				// the same process.
				Assert.False(second.Start());
				second.Stop();
				MutexManager.SingleInstance.Stop();
				// Once both have stopped, no handle remains, so starting again creates and owns
				// the mutex anew.
				Assert.True(MutexManager.SingleInstance.Start());
			}
			finally
			{
				MutexManager.SingleInstance.Stop();
			}
		}

		[Fact]
		public void ShowFirstInstanceMessageShowsHiddenWindow()
		{
			var context = new ThisApplicationContext(new UpgradeManager(), new string[0]);
			try
			{
				WindowTests.Window.Hide();
				Message message = Message.Create(IntPtr.Zero, MutexManager.ShowFirstInstanceMessage, IntPtr.Zero, IntPtr.Zero);
				context.WndProc(ref message);
				Assert.True(WindowTests.Window.Visible);
			}
			finally
			{
				context.ExitThread();
			}
		}
	}
}
