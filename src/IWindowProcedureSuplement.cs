/*
 * Lets ThisApplicationContext handle window messages passed to it.
 */
namespace CalbeTix
{
	using System.Windows.Forms;

	public interface IWindowProcedureSuplement
	{
		void WndProc(ref Message message);
	}
}
