/*
 * Integration tests of FFmpegRunner that start ffmpeg and ffprobe by name, so both must be found
 * on the path. Each test gets a fresh temporary folder, created in the constructor and deleted
 * with its contents in Dispose. Input recordings are generated by ffmpeg from synthetic sources,
 * and the converted file is inspected with ffprobe.
 */
using System;
using System.Diagnostics;
using System.IO;
using jwDVRMStoMPEG;
using Xunit;

namespace Tests
{
	public class FFmpegRunnerTests: IDisposable
	{
		private string folder = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );

		public FFmpegRunnerTests()
		{
			Directory.CreateDirectory( folder );
		}

		public void Dispose()
		{
			Directory.Delete( folder, true );
		}

		private static string Run( string program, string arguments )
		{
			ProcessStartInfo info = new ProcessStartInfo( program, arguments );
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using ( Process p = Process.Start( info ) )
			{
				// Output is read to the end before waiting, so a child that fills the redirected
				// pipe cannot block while this process waits for it to exit.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		// A short recording like those of Windows Media Center: MPEG-2 video and MPEG audio in ASF.
		private string MakeRecording( string name )
		{
			string file = Path.Combine( folder, name );
			Run( "ffmpeg", "-v error -f lavfi -i testsrc=duration=1:size=160x120:rate=25 -f lavfi -i sine=duration=1 -c:v mpeg2video -c:a mp2 -f asf \"" + file + "\"" );
			return file;
		}

		[Fact]
		public void ConvertsDVRMSToMPEGWithBothStreams()
		{
			IFFmpegRunner runner = new FFmpegRunner();
			string output = Path.Combine( folder, "out.mpg" );

			Assert.True( runner.ConvertDVRMSToMPEG( MakeRecording( "in.dvr-ms" ), output ) );
			string streams = Run( "ffprobe", "-v error -show_entries stream=codec_name:format=format_name -of compact \"" + output + "\"" );
			Assert.Contains( "codec_name=mpeg2video", streams );
			Assert.Contains( "codec_name=mp2", streams );
			Assert.Contains( "format_name=mpeg", streams );
		}

		[Fact]
		public void OutputLargerThanThePipeDoesNotHang()
		{
			// "-h full" writes about a megabyte to standard output.
			System.Threading.Tasks.Task<bool> run = System.Threading.Tasks.Task.Run( () => new FFmpegRunner().ExecFFmpeg( "-h full" ) );
			// The 60-second limit turns a hang into a failed assertion instead of a stuck test
			// run.
			Assert.True( run.Wait( 60000 ) && run.Result );
		}

		[Fact]
		public void MissingInputFileGivesFalse()
		{
			Assert.False( new FFmpegRunner().ConvertDVRMSToMPEG( Path.Combine( folder, "none.dvr-ms" ), Path.Combine( folder, "out.mpg" ) ) );
		}

		[Fact]
		public void MissingFFmpegGivesFalse()
		{
			string ffmpeg = FFmpegRunner.GetFFmpegExec();
			// The executable reported by GetFFmpegExec is renamed so the runner cannot find it,
			// and the finally block renames it back even when the assertion fails.
			File.Move( ffmpeg, ffmpeg + ".off" );
			try
			{
				Assert.False( new FFmpegRunner().ConvertDVRMSToMPEG( MakeRecording( "in.dvr-ms" ), Path.Combine( folder, "out.mpg" ) ) );
			}
			finally
			{
				File.Move( ffmpeg + ".off", ffmpeg );
			}
		}
	}
}
