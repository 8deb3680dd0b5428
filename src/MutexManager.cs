/*
 * Keeps a single running copy through a named mutex called after the assembly. A later copy can
 * find the first copy's window, titled with that same name, and post it a private message.
 */
namespace CalbeTix
{
	using System;
	using System.Runtime.InteropServices;
	using System.Threading;

	public class MutexManager
	{
		/// <summary>
		/// WM_APP plus one, a message number in the range reserved for application use.
		/// </summary>
		public const int ShowFirstInstanceMessage = 0x8000 + 1;
		public static readonly string Name = typeof(MutexManager).Assembly.GetName().Name;
		public static readonly MutexManager SingleInstance = new MutexManager();
		private Mutex mutex;
		private bool owned;

		public bool Start()
		{
			// owned is true only when this call created the mutex, so a later copy gets false.
			mutex = new Mutex(true, Name, out owned);
			return owned;
		}

		public void Stop()
		{
			if (owned) mutex.ReleaseMutex();
			owned = false;
			mutex?.Close();
			mutex = null;
		}

		public bool ShowFirstInstance()
		{
			IntPtr window = FindWindow(null, Name);
			return window != IntPtr.Zero && PostMessage(window, ShowFirstInstanceMessage, IntPtr.Zero, IntPtr.Zero);
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll")]
		private static extern bool PostMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam);
	}
}
