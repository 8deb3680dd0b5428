/*
 * Declares a handler type and an empty event-args class for navigation errors.
 */
namespace CalbeTix
{
	using System;

	public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);

	public class WebBrowserNavigateErrorEventArgs : EventArgs
	{
	}
}
