/*
 * Entry point that enables visual styles on XP or later, sets up basic log4net logging, then runs
 * the main window.
 */
using System;
using System.Windows.Forms;
using PRILARIX.Programs.Utils;

namespace jwDVRMStoMPEG
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			if ( Functions.IsRunningXPOrLater() )
			{
				Application.EnableVisualStyles();
			}

			log4net.Config.BasicConfigurator.Configure();
			Application.Run( new MainForm() );
		}
	}
}
