/*
 * Remuxes a DVR-MS recording into a DVD-format MPEG by running an ffmpeg.exe found beside the
 * application, copying the video and audio streams without re-encoding. ConvertDVRMSToMPEG builds
 * the argument string and passes it to ExecFFmpeg. ExecFFmpeg starts the process hidden with both
 * output streams redirected, waits for it, logs what it printed and reports success only on exit
 * code zero. Launch exceptions are logged and shown in a message box.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using log4net;

namespace jwDVRMStoMPEG
{
	public class FFmpegRunner: jwDVRMStoMPEG.IFFmpegRunner
	{
		private static readonly ILog log = LogManager.GetLogger( typeof( MainForm ) );

		/// <summary>
		/// Resolved against the application base directory rather than the working directory, so
		/// the result does not depend on where the program was started.
		/// </summary>
		public static string GetFFmpegExec()
		{
			return Path.Combine( System.AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe" );
		}

		public bool IsValid()
		{
			return File.Exists( GetFFmpegExec() );
		}

		public bool ExecFFmpeg( string prms )
		{
			log.Debug( "Converting file..." );

			// A missing executable yields false with no message box.
			if ( !IsValid() )
			{
				return false;
			}

			try
			{
				log.Debug( "Creating process..." );
				Process p = new System.Diagnostics.Process();
				p.EnableRaisingEvents = true;

				p.StartInfo.FileName = GetFFmpegExec();
				p.StartInfo.Arguments = prms;
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.CreateNoWindow = true;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.RedirectStandardError = true;

				log.Debug( "Starting process..." );
				if ( p.Start() )
				{
					try
					{
						// Both streams are read while the process runs, so a full pipe cannot block it.
						System.Threading.Tasks.Task<string> errorTask = p.StandardError.ReadToEndAsync();
						System.Threading.Tasks.Task<string> outputTask = p.StandardOutput.ReadToEndAsync();
						log.Debug( "Waiting for process ending..." );
						p.WaitForExit();
						log.Debug( "Process ended. Exit code: " + p.ExitCode );

						// Each Result blocks until its read reaches end of stream, which happens
						// once the exited process has closed its pipes.
						string error = errorTask.Result;
						string output = outputTask.Result;
						if ( !String.IsNullOrEmpty( error ) )
						{
							log.Error( "Standard error: " + error );
						}

						if ( !String.IsNullOrEmpty( output ) )
						{
							log.Error( "Standard output: " + output );
						}

						// Only the exit code decides the result; text on either stream is logged
						// but never causes failure by itself.
						if ( p.ExitCode != 0 )
						{
							return false;
						}

						return true;
					}
					finally
					{
						// Runs on both return paths above, releasing the process resources.
						p.Close();
					}
				}
			}
			catch ( System.Exception exc )
			{
				log.Error( "Nastala chyba při spouštění převodu.", exc );
				MessageBox.Show( "Nastala chyba při spouštění převodu:\n\n" + exc.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}

			// Reached only when Start returns false.
			return false;
		}

		public bool ConvertDVRMSToMPEG( string inputFile, string outputFile )
		{
			if ( !IsValid() )
			{
				return false;
			}

			log.Debug( String.Format( "Convert file: {0} to {1}", inputFile, outputFile ) );

			// -y overwrites an existing output and -v 0 silences logging. For input a.dvr-ms and
			// output b.mpg, this gives -i "a.dvr-ms" ... "b.mpg", and the quotes keep paths with
			// spaces as single arguments.
			string prms = String.Format( "-y -v 0 -i \"{0}\" -vcodec copy -acodec copy -f dvd \"{1}\"", inputFile, outputFile );
			return ExecFFmpeg( prms );
		}
	}
}
