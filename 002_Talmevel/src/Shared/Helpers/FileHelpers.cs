using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Talmevel.Shared.Helpers;

namespace Talmevel.Shared.Helpers
{
	/// <summary>
	/// Generally speaking, this code shouldn't be allocating anything off of the 85,000 byte or greater heap (a.k.a. the large object heap or LOH).
	/// Allocations in the LOH are extremely expensive, because they cause garbage collections in ALL generations (including Gen 0).
	/// </summary>
	public static class FileHelpers
	{
		public const string QuestionListFolderName = "question-lists";

		public static class SSF
		{
			public static string GetISMFormatString(bool isInChunkedFormat)
			{
				if (!isInChunkedFormat)
				{
					return "{0}.ism/manifest";
				}
				else
				{
					return "{0}/manifest.xml";
				}
			}
		}

		#region Move large file Helpers
		/// <summary>
		/// Quick and Dirty Stream comparison
		/// Compares both streams byte by byte until they differ or both end
		/// </summary>
		public static bool CompareStreams( Stream first, Stream second )
		{
			// Reads from the current positions. Both streams must end at the same byte; a stream
			// that is a prefix of the other compares unequal.
			int firstChar = -1;
			int secondChar = -1;
			do {
				firstChar = first.ReadByte();
				secondChar = second.ReadByte();
			} while( firstChar == secondChar && firstChar != -1 );
			return firstChar == secondChar;
		}

		/// <summary>
		/// Copies from the current position until Read returns 0, without flushing or rewinding.
		/// The 64 KB default stays under the 85,000-byte large object heap limit.
		/// </summary>
		public static void CopyStreamToStream( Stream pInput, Stream pOutput, int chunkSize = 65536 )
		{
			byte[] buffer = new byte[chunkSize];
			while( true )
			{
				int nRead = pInput.Read( buffer, 0, chunkSize );
				if( nRead == 0 )
				{
					break;
				}
				pOutput.Write( buffer, 0, nRead );
			}
		}
		#endregion

		public static void GUnzipFile(string inputFilename, string outputFilename)
		{
			using (FileStream sourceFileStream = Win32.FileOpen(inputFilename, FileMode.Open, FileAccess.Read, FileShare.Read, Win32.API.EFileAttributes.Archive))
			using (GZipStream gzipStream = new GZipStream(sourceFileStream, CompressionMode.Decompress, false))
			using (FileStream outputFileStream = new FileStream(outputFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				const int chunkSize = 65536;  // 64k chunk size when unzipping
				CopyStreamToStream(gzipStream, outputFileStream, chunkSize);
			}
		}

		public static string DisplayAsMB(long lValue)
		{
			// Decimal megabytes with integer division: 1,999,999 gives "1MB".
			return String.Format("{0}MB", lValue / 1000000);
		}

		/// <summary>
		/// Removes invalid OS file characters
		/// </summary>
		/// <param name="filename">Filename</param>
		/// <param name="bTruncate">Truncate the name if exceeds maximum number of chars (default to 150)</param>
		/// <returns>Cleaned-up filename</returns>
		public static string EscapeFileSystemName( this string filename, bool bTruncate )
		{
			return EscapeFileSystemName(filename, bTruncate, true);
		}

		/// <summary>
		/// A name over 150 characters is cut and marked "---". Any change appends "_" and 8
		/// characters of a GUID made from the full original name, so names that end up alike stay
		/// apart. A 200-character name gives 150 + 3 + 1 + 8 = 162 characters, which is the extra
		/// 12 in the capacity.
		/// </summary>
		public static string EscapeFileSystemName(this string filename, bool bTruncate, bool appendHashIfModified)
		{
			//bool to check if we have modified filename
			bool bModified;

			int searchLength;

			if ( (filename.Length > s_FileSystemTruncateLength) & bTruncate )
			{
				bModified = true;
				searchLength = s_FileSystemTruncateLength;
			}
			else
			{
				bModified = false;
				searchLength = filename.Length;
			}

			//the string builder is not larger than the search string, unless bTruncate is false
			//add space for "---" as well
			StringBuilder sb = new StringBuilder(searchLength + 12);

			for( int i = 0 ; i < searchLength ; i++ )
			{
				char chr = filename[i];
				if ( s_hshInvalidChars.Contains( chr ) )
				{
					sb.Append( '_' );
					bModified = true;
				}
				else
				{
					sb.Append( chr );
				}
			}

			if ( searchLength < filename.Length)
			{
				sb.Append( "---" );
			}

			// When the hash is appended it ends the name, so the trailing-dot check below is not
			// needed.
			if( bModified && appendHashIfModified)
			{
				sb.Append( '_' );
				string hash = StringHelpers.GetGuidFromString(filename).ToString();
				sb.Append( hash.Substring( 0 , 8 ) );
			}
			else if (sb.Length == 0 || sb[sb.Length - 1] == '.') //Add something at back if last character is '.' or filename is empty (which leaves sb empty)
			{
				sb.Append('_');
			}

			return sb.ToString();
		}

		/// <summary>
		/// Launches elevated Windows shell commands
		/// </summary>
		/// <param name="name">Name of the program to launch</param>
		/// <param name="arguments">arguments to pass to the handler</param>
		/// <param name="waitUntilComplete">If the handler should be waited until it completes</param>
		public static void LaunchElevated(string name , string arguments , bool waitUntilComplete)
		{
			ProcessStartInfo sInfo = new ProcessStartInfo
			{
				FileName = name ,
				Arguments = arguments ,
				CreateNoWindow = true ,
				UseShellExecute = true,
				Verb = "runas"
			};

			Process proc = new Process();
			proc.StartInfo = sInfo;
			proc.Start();

			if( waitUntilComplete )
			{
				proc.WaitForExit();
			}
		}

		public static bool FilenameStartsWith( string filePath , string prefixToCheck)
		{
			// Compared ignoring case.
			return Win32.GetFileName( filePath ).StartsWith( prefixToCheck, StringComparison.InvariantCultureIgnoreCase );
		}

		public static bool FilenameEndsWith( string filePath , string suffixToCheck)
		{
			//GetExtension returns values with a "." so if we request "scm" you will get back ".scm" hence "EndsWith" rather than "GetExtension == extension"
			return filePath.EndsWith( suffixToCheck, StringComparison.InvariantCultureIgnoreCase );
		}

		public static bool FilenameHasBitrate( string filePath )
		{
			long bitrate;
			return GetBitrateFromFilename( filePath , out bitrate );
		}

		/// <summary>
		/// Parses a media filename and determines whether or not it is a transcoded bitrate.
		/// If it is, then it stores the bitrate
		/// </summary>
		/// <param name="filePath">relative or absolute path</param>
		/// <param name="bitrate">The bitrate</param>
		/// <returns>True if a bitrate was found in the filename</returns>
		public static bool GetBitrateFromFilename( string filePath , out long bitrate )
		{
			ChkArg.IsNotNull( filePath , "filePath" );

			// Only the file name is parsed, so dots in folder names don't count.
			filePath = Path.GetFileName( filePath );

			bool success = false;
			bitrate = 0;
			string[] filenameParts = filePath.Split( '.' );
			// eg, 48.session.300000.wmv, or 48.session.300000_15.jpg
			// requires that the name has at least three '.' characters in the file name
			if( filenameParts.Length >= 4 )
			{
				// "48.session.300000_15.jpg" gives "300000_15", cut at '_' to 300000.
				string possibleBitrateString = filenameParts[2];

				int valueEnd = possibleBitrateString.IndexOf( '_' );
				if( valueEnd >= 0 )
				{
					possibleBitrateString = possibleBitrateString.Substring( 0, valueEnd );
				}
				success = long.TryParse( possibleBitrateString, out bitrate );
			}
			return success;
		}

		/// <summary>
		/// Finds, among a list of media file names, the one with the highest bitrate.
		/// </summary>
		/// <param name="filenames">Media file names</param>
		/// <param name="extension">ie, "scm", "wmv", "mp4", etc (without the ".")</param>
		/// <returns>The filename of file with the highest bitrate</returns>
		public static string FindMaxBitrateFilename( IEnumerable<string> filenames, string extension )
		{
			// Returns null when no name matches. The extension check is case-sensitive, and on
			// equal bitrates the first name wins.
			string maxBitrateFileName = null;
			long maxBitrate = Int64.MinValue;

			foreach( string fileName in filenames )
			{
				if( fileName.EndsWith( extension ) )
				{
					long bitrate;
					if( GetBitrateFromFilename( fileName, out bitrate ) && bitrate > maxBitrate )
					{
						maxBitrate = bitrate;
						maxBitrateFileName = fileName;
					}
				}
			}
			return maxBitrateFileName;
		}

		// FileSystem invalid characters differ somewhat by platform.
		private static HashSet<char> s_hshInvalidChars = new HashSet<char>(
			LanguageHelpers.ListFromTuple( '#', '%', '\\', '/', ':', '*', '?', ',', '&' ).
			Concat( Path.GetInvalidPathChars() ) );

		private static int s_FileSystemTruncateLength = 150;// 255 max chars in name (Win32, Win64, Unix V7, Mac OS X + FAT)
	}
}
