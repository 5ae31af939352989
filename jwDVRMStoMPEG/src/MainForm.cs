/*
 * Main window with two path rows and a convert button. Each row's browse button fills its text box
 * from a file dialog. The convert button checks that the ffmpeg runner is usable, hands it both
 * paths and reports the outcome in a message box. When the window is first shown it starts a
 * background search for a newer version, and that thread object is disposed when the window
 * closes.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using PRILARIX.Programs.Utils;
using PRILARIX.Programs.Versions;
using PRILARIX.Programs.Versions.Gui;

namespace jwDVRMStoMPEG
{
	public class MainForm: Form
	{
		private IFFmpegRunner runner = new FFmpegRunner();
		private NewVersionThread newVersionThread = new NewVersionThread();
		private TextBox inputFile = new TextBox();
		private TextBox outputFile = new TextBox();

		public MainForm()
		{
			Text = "Převod DVR-MS na MPEG";
			ClientSize = new Size( 420, 110 );
			AddFileRow( "Soubor DVR-MS:", inputFile, 10, new OpenFileDialog() );
			AddFileRow( "Soubor MPEG:", outputFile, 40, new SaveFileDialog() );

			Button convert = new Button();
			convert.Text = "Převést";
			convert.SetBounds( 330, 75, 80, 25 );
			convert.Click += delegate { ConvertFile(); };
			Controls.Add( convert );
		}

		/// <summary>
		/// Places one row at vertical offset top; the label sits 3 pixels lower to line up with the
		/// text box, and a cancelled dialog leaves the box unchanged.
		/// </summary>
		private void AddFileRow( string caption, TextBox fileBox, int top, FileDialog dialog )
		{
			Label label = new Label();
			label.Text = caption;
			label.SetBounds( 10, top + 3, 100, 20 );
			fileBox.SetBounds( 110, top, 260, 20 );

			Button browse = new Button();
			browse.Text = "...";
			browse.SetBounds( 380, top, 30, 22 );
			browse.Click += delegate
			{
				if ( dialog.ShowDialog( this ) == DialogResult.OK )
				{
					fileBox.Text = dialog.FileName;
				}
			};
			Controls.AddRange( new Control[] { label, fileBox, browse } );
		}

		private void ConvertFile()
		{
			// Validity is checked first, so a missing ffmpeg gets an error that names the searched
			// path instead of a generic conversion failure.
			if ( !runner.IsValid() )
			{
				jwMessageBox.ShowError( "Nebyl nalezen program ffmpeg.exe, hledá se zde:\n" + FFmpegRunner.GetFFmpegExec(), null );
				return;
			}

			if ( runner.ConvertDVRMSToMPEG( inputFile.Text, outputFile.Text ) )
			{
				jwMessageBox.ShowInfo( "Soubor byl převeden." );
			}
			else
			{
				jwMessageBox.ShowError( "Soubor se nepodařilo převést.", null );
			}
		}

		protected override void OnShown( EventArgs e )
		{
			base.OnShown( e );
			jwVersion currentVersion = new jwVersion( GetType().Assembly.GetName().Version.ToString() );
			newVersionThread.SearchForNewVersion( ConfigurationManager.AppSettings["UpdateUrl"], currentVersion );
		}

		protected override void OnFormClosed( FormClosedEventArgs e )
		{
			newVersionThread.Dispose();
			base.OnFormClosed( e );
		}
	}
}
