/*
 * Contract for checking that ffmpeg can be used and for converting a DVR-MS file to MPEG.
 */
using System;

namespace jwDVRMStoMPEG
{
	public interface IFFmpegRunner
	{
		bool IsValid();
		bool ConvertDVRMSToMPEG( string inputFile, string outputFile );
	}
}
