/*
 * Starts the Windows Forms app, turning logging on before running the update form with the
 * command-line arguments.
 */
namespace App
{
	using System;
	using System.Windows.Forms;

	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			AppLogger.Enable();

			Application.Run(new NetExpressAtualizacaoExec.AtualizacaoForm(args));
		}
	}
}
