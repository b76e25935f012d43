using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using Newtonsoft.Json.Linq;
using Talmevel.Shared.Types;

namespace Talmevel.Shared
{
    /// <summary>
    /// Use FFMpegThumbnailer to create video thumbnails.
    /// </summary>
    internal class FFMpegThumbnailer
    {
        /// <summary>
        /// Finds the video resolution of the video on MP4 or WMV video outputs.
        /// This is useful because the encoder will pad the output to some dimension above these, which needs to be cropped.
        /// </summary>
        /// <param name="path">Full path to the video on disk.</param>
        /// <returns>Valid size.</returns>
        public static Size ProbeVideoFrameSize( string path )
        {
            // ffmpeg accepts forward slashes on Windows, and this keeps backslashes out of the
            // argument escaping.
            var inputPath = path.Replace( '\\', '/' );
            string stdout;
            string stderr;

            int returnCode = RunCommand( PrependAssemblyDirectory( "ffprobe.exe" ), string.Format( "-v panic -print_format json -show_format -show_streams \"{0}\"", EscapeQuotedArgument( inputPath ) ), ".", (int) TimeSpan.FromMinutes( 1 ).TotalMilliseconds, out stdout, out stderr );
            if ( returnCode != 0 )
            {
                throw new Exception( string.Format( "Video probing failed with exit code {0}: stdout={1}, stderr={2}", returnCode, stdout, stderr ) );
            }
         
            var jObject = JObject.Parse(stdout);

            // Returns the size of the first video stream. A stream without width or height makes
            // the cast throw.
            foreach(var item in jObject["streams"].Children())
            {
                if(((string)item.SelectToken("codec_type")).Equals("video", StringComparison.OrdinalIgnoreCase))
                {
                    var width = (int)item.SelectToken("width");
                    var height = (int)item.SelectToken("height");
                    return new System.Drawing.Size( width, height );
                }
            }
           
            throw new Exception( "Could not find valid stream" );
        }

        /// <summary>
        /// Generates a FFmpeg sizing string to resize an image to the provided parameters.
        /// </summary>
        /// <param name="targetSize">Size of desired image.</param>
        /// <param name="thumbnailResizeMode">Resizing mode.</param>
        /// <returns>FFmpeg resizing string.</returns>
        private static string GenerateResizeString( Size targetSize, ThumbnailMode thumbnailResizeMode )
        {
            // FFMpeg requires output videos to have even dimensions. Force that here.
            targetSize.Width += targetSize.Width % 2;
            targetSize.Height += targetSize.Height % 2;

            string resize;
            switch ( thumbnailResizeMode )
            {
                case ThumbnailMode.Crop:
                    resize = string.Format( "crop=min({0}\\,iw):min({1}\\,ih):0:0", targetSize.Width, targetSize.Height );
                    break;

                case ThumbnailMode.Stretch:
                    resize = string.Format( "scale={0}:{1}", targetSize.Width, targetSize.Height );
                    break;

                //using scale followed by pad is semantically equivalent to using "scale=decrease=" vs "scale=force_original_aspect_ratio=decrease"
                //however, the bounding box mode ("scale=decrease=") is not available in the version of ffmpeg that we are using, so this is used instead
                case ThumbnailMode.PreserveAspectRatio:
                    // Scales the display width (iw*sar) and the height by the smaller of the two
                    // target ratios, so the image fits inside the box. Pad then centres it.
                    var scale = string.Format( "scale=(iw*sar)*min({0}/(iw*sar)\\,{1}/ih):ih*min({0}/(iw*sar)\\,{1}/ih)", targetSize.Width, targetSize.Height );
                    var pad = string.Format( "pad={0}:{1}:({0}-iw*min({0}/iw\\,{1}/ih))/2:({1}-ih*min({0}/iw\\,{1}/ih))/2", targetSize.Width, targetSize.Height );
                    resize = scale + "," + pad;
                    break;

                case ThumbnailMode.PreserveAspectRatioFixedWidth:
                    // -2 keeps the aspect ratio while rounding the other side to an even number.
                    resize = string.Format( "scale={0}:-2", targetSize.Width );
                    break;

                case ThumbnailMode.PreserveAspectRatioFixedHeight:
                    resize = string.Format( "scale=-2:{0}", targetSize.Height );
                    break;
                
                case ThumbnailMode.PreserveAspectRatioNoLetterbox:
                    // Scales up until both sides cover the target, then crops the overflow from
                    // the centre, so no padding bars appear.
                    var initialScale = string.Format( "scale={0}:{1}:force_original_aspect_ratio=increase", targetSize.Width, targetSize.Height );
                    var croppingFilter = string.Format( "crop=min({0}\\,iw):min({1}\\,ih)", targetSize.Width, targetSize.Height );
                    resize = initialScale + "," + croppingFilter;
                    break;

                default:
                    throw new ArgumentOutOfRangeException( "Invalid thumbnail resize mode provided" );
            }
            return resize;
        }

        /// <summary>
        /// Uses ffmpeg to extract frequency-based thumbnails.
        /// </summary>
        /// <param name="inputFilePath">Input file.</param>
        /// <param name="thumbnailsPath">Output directory. Need not exist.</param>
        /// <param name="thumbnailFilenamePrefix">Filename prefix. "X0.jpeg", "X1.jpeg", etc. will be appended.</param>
        /// <param name="outputSize">Thumbnail size</param>
        /// <param name="thumbnailResizeMode">Thumbnail resizing mode.</param>
        /// <param name="frequency">Timespan to space thumbnails apart. However, the first frame will always be at 00:00:00.500.</param>
        /// <param name="thumbnailAccuracy">Accuracy of thumbnails.</param>
        /// <returns>A list of thumbnails and their timestamps in ms.</returns>
        public static IList<KeyValuePair<string, TimeSpan>> ExtractStandardFrequencyThumbnails( string inputFilePath, string thumbnailsPath, string thumbnailFilenamePrefix, Size outputSize, ThumbnailMode thumbnailResizeMode, TimeSpan frequency, ThumbnailAccuracy thumbnailAccuracy )
        {
            List<KeyValuePair<string, TimeSpan>> thumbnailFileNames = new List<KeyValuePair<string, TimeSpan>>();

            Win32.CreateDirectory( thumbnailsPath );
            if ( thumbnailsPath.Last() != Path.DirectorySeparatorChar && thumbnailsPath.Last() != Path.AltDirectorySeparatorChar )
            {
                thumbnailsPath += Path.DirectorySeparatorChar;
            }

            // frequency must be an integral number of seconds
            ChkExpect.IsTrue( frequency.Milliseconds == 0 );
            ChkExpect.IsTrue( frequency.TotalSeconds > 0 );

            string inputPath = inputFilePath.Replace( '\\', '/' );
            string outputPath = Path.Combine( thumbnailsPath, thumbnailFilenamePrefix ).Replace( '\\', '/' );

            string resize = GenerateResizeString( outputSize, thumbnailResizeMode );

            string outputExtension = ThumbnailExtensionConverter.ExtensionFromAccuracy( thumbnailAccuracy );
            string arguments =
                string.Format( "-y -loglevel warning -i \"{0}\" -i \"{0}\" "
                               + "-map 0:v -ss 00:00:00.500 -frames:v 1 -vf {3} \"{1}0.{4}\" "
                               + "-map 1:v -vf fps=10,select=if(gte(t\\,1)\\,not(mod(t\\,{2}))),setpts=N/TB,{3} -vsync vfr -start_number 1 \"{1}%d.{4}\"",
                               EscapeQuotedArgument( inputPath ),
                               EscapeQuotedArgument( outputPath ),
                               frequency.TotalSeconds.ToString( CultureInfo.InvariantCulture ),
                               resize,
                               outputExtension );

            // run FFmpeg, cancel out if this takes too long
            string stdout;
            string stderr;
            int returnCode = RunCommand( PrependAssemblyDirectory( "ffmpeg.exe" ), arguments, ".", (int) Thumbnailer.MaxThumbnailingTime.TotalMilliseconds, out stdout, out stderr );

            if ( returnCode != 0 )
            {
                throw new Exception( string.Format( "Failed to extract frequency thumbnails with exit code {0}. stdout={1}, stderr={2}", returnCode, stdout, stderr ) );
            }

            // iterate over first frame generated plus frequency thumbnails until we can't find more
            string filePattern = Path.Combine( thumbnailsPath, thumbnailFilenamePrefix );
            // With no frame at 0.5s, which happens for very short inputs, the method falls back to
            // a single frame at time 0.
            if ( !Win32.FileExists( filePattern + "0." + outputExtension ) )
            {
                thumbnailFileNames = ExtractTargetPointThumbnails( inputFilePath, thumbnailsPath, thumbnailFilenamePrefix, outputSize, thumbnailResizeMode, new List<KeyValuePair<int, double>> { new KeyValuePair<int, double>( 0, 0 ) }, thumbnailAccuracy ).ToList();
            }
            else
            {
                thumbnailFileNames.Add( new KeyValuePair<string, TimeSpan>( filePattern + "0." + outputExtension, TimeSpan.FromMilliseconds( 500 ) ) );
                // Files are assumed contiguous from 1. The first missing index ends the scan, and
                // frame i is reported at i * frequency.
                for ( int i = 1; ; i++ )
                {
                    string filename = string.Format( "{0}{1}.{2}", filePattern, i, outputExtension );

                    if ( !Win32.FileExists( filename ) )
                    {
                        break;
                    }

                    thumbnailFileNames.Add( new KeyValuePair<string, TimeSpan>( filename, TimeSpan.FromSeconds( frequency.TotalSeconds * i ) ) );
                }
            }
            return thumbnailFileNames;
        }

        /// <summary>
        /// Get a non-black thumbnail from input video Url
        /// </summary>
        /// <param name="inputUrl">Video url recording source.</param>
        /// <param name="thumbnailsPath">Output directory. Need not exist.</param>
        /// <param name="thumbnailFilenamePrefix">Filename prefix. "X0.jpeg", "X1.jpeg", etc. will be appended.</param>
        /// <param name="outputSize">Thumbnail size.</param>
        /// <param name="thumbnailResizeMode">Thumbnail resizing mode.</param>
        /// <param name="thumbnailAccuracy">Accuracy of thumbnails.</param>
        /// <param name="authorizationHeader">Authorization header sent in the request.</param>
        /// <returns>Path to the thumbnail taken.</returns>
        public static string ExtractNonBlackThumbnailFromZoomVideoUrl( string inputUrl, string thumbnailsPath, string thumbnailFilenamePrefix, Size outputSize, ThumbnailMode thumbnailResizeMode, ThumbnailAccuracy thumbnailAccuracy, string authorizationHeader )
        {
            var thumbnailFilePath = string.Empty;

            Win32.CreateDirectory( thumbnailsPath );
            if ( thumbnailsPath.Last() != Path.DirectorySeparatorChar && thumbnailsPath.Last() != Path.AltDirectorySeparatorChar )
            {
                thumbnailsPath += Path.DirectorySeparatorChar;
            }

            var inputPath = inputUrl.Replace( '\\', '/' );
            var outputPath = Path.Combine( thumbnailsPath, thumbnailFilenamePrefix ).Replace( '\\', '/' );

            var resize = GenerateResizeString( outputSize, thumbnailResizeMode );

            var outputExtension = ThumbnailExtensionConverter.ExtensionFromAccuracy( thumbnailAccuracy );
            // The header is omitted entirely when blank, so unauthenticated sources still work.
            var headerArgument = string.IsNullOrWhiteSpace( authorizationHeader ) ? string.Empty : $"-headers \"Authorization: {EscapeQuotedArgument( authorizationHeader )}\"";
            // -t caps reading at 30 minutes. The select keeps the first frame whose scene change
            // score exceeds 0.5, and -vframes 1 stops after one image.
            var arguments = "-y -t 00:30:00 -v error " + headerArgument + " -i \"" + EscapeQuotedArgument( inputPath ) + "\" -vframes 1 -vf \"select = gt(scene\\, 0.5)," + resize + "\" -vsync vfr \"" + EscapeQuotedArgument( outputPath + "." + outputExtension ) + "\"";

            // run FFmpeg, cancel out if this takes too long
            var thumbnailingTimeout = (int) TimeSpan.FromMinutes( 30 ).TotalMilliseconds;
            var returnCode = RunCommand( PrependAssemblyDirectory( "ffmpeg.exe" ), arguments, ".", thumbnailingTimeout, out var stdout, out var stderr );

            if ( returnCode != 0 )
            {
                throw new Exception( string.Format( "Failed to extract zoom video thumbnail with exit code {0}. stdout={1}, stderr={2}", returnCode, stdout, stderr ) );
            }

            // get filename
            thumbnailFilePath = Path.Combine( thumbnailsPath, thumbnailFilenamePrefix ) + "." + outputExtension;

            // sometimes the scene filter doesn't work well with Zoom, so if a thumbnail wasn't created we will take one at the first point
            if ( !Win32.FileExists( thumbnailFilePath ) )
            {
                // The fallback shares the prefix, but that method names its file prefix plus
                // identifier 0, not the plain prefix.append. A missing frame there returns null.
                thumbnailFilePath = ExtractTargetPointThumbnails( inputUrl, thumbnailsPath, thumbnailFilenamePrefix, outputSize, thumbnailResizeMode, new List<KeyValuePair<int, double>>
                {
                        new KeyValuePair< int, double >( 0, 0 )
                }, thumbnailAccuracy, authorizationHeader ).ToList().FirstOrDefault().Key;
            }

            return thumbnailFilePath;
        }

        /// <summary>
        /// Escapes a value so that it stays a single double-quoted command line argument.
        /// </summary>
        /// <param name="value">Value placed between double quotes.</param>
        /// <returns>Escaped value.</returns>
        private static string EscapeQuotedArgument( string value )
        {
            // A null value becomes empty, which gives an empty quoted argument.
            if ( string.IsNullOrEmpty( value ) )
            {
                return value ?? string.Empty;
            }

            var builder = new StringBuilder();
            int backslashes = 0;
            foreach ( char c in value )
            {
                // Backslashes are counted rather than written, because their meaning depends on
                // what follows under Windows command-line parsing rules.
                if ( c == '\\' )
                {
                    backslashes++;
                    continue;
                }

                if ( c == '"' )
                {
                    // Backslashes before a quote are doubled and one more is added, so the quote
                    // stays literal. For example, a\" becomes a\\\".
                    builder.Append( '\\', backslashes * 2 + 1 ).Append( '"' );
                }
                else
                {
                    builder.Append( '\\', backslashes ).Append( c );
                }
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote the caller
            // adds.
            builder.Append( '\\', backslashes * 2 );
            return builder.ToString();
        }

        /// <summary>
        /// Convert a duration to a ffmpeg accepted format, ie. '00:00:05.370'
        /// </summary>
        /// <param name="durationSeconds">Duration as seconds.</param>
        /// <returns>ffmpeg readable duration.</returns>
        private static string GetFFMpegDurationFormat( double durationSeconds )
        {
            var timeSpan = TimeSpan.FromSeconds( durationSeconds );
            // Total hours are used, so durations over a day still format correctly; 3725.5s
            // becomes 01:02:05.500.
            return string.Format( "{0:D2}:{1:D2}:{2:D2}.{3:D3}", (int) timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds );
        }

        /// <summary>
        /// Since beginning timestamp is always 99% black, use duration at beginning
        /// </summary>
        /// <param name="inputFilePath">Input file.</param>
        /// <param name="thumbnailsPath">Output directory. Need not exist.</param>
        /// <param name="thumbnailFilenamePrefix">Filename prefix. "X0.jpeg", "X1.jpeg", etc. will be appended.</param>
        /// <param name="outputSize">Thumbnail size.</param>
        /// <param name="thumbnailResizeMode">Thumbnail resizing mode.</param>
        /// <param name="thumbnailPoints">List of (session_id, timestamp in centiseconds) to determine what the thumbnails should be.</param>
        /// <param name="thumbnailAccuracy">Accuracy of thumbnails.</param>
        /// <param name="authorizationHeader">Authorization header sent in the request, if any.</param>
        /// <returns>List of (thumbnail_filename, timestamp)</returns>
        public static IList<KeyValuePair<string, TimeSpan>> ExtractTargetPointThumbnails( string inputFilePath, string thumbnailsPath, string thumbnailFilenamePrefix, Size outputSize, ThumbnailMode thumbnailResizeMode, List<KeyValuePair<int, double>> thumbnailPoints, ThumbnailAccuracy thumbnailAccuracy, string authorizationHeader = null )
        {
            // Framerates of videos are usually in 25 frames per second
            int centisecondsToSnapToZero = 10;
            Win32.CreateDirectory( thumbnailsPath );


            // Set up the filters to retrieve the thumbnails from the frames that we've identified as being interesting points
            IEnumerable<IGrouping<double, KeyValuePair<int, double>>> pointsGroupedByDuration =
                from kvp in thumbnailPoints select new KeyValuePair<int, double>( kvp.Key, kvp.Value < centisecondsToSnapToZero / 100.0 ? 0 : Math.Round( kvp.Value * 100 ) )
                    into x
                    group x by x.Value;
            Dictionary<int, List<int>> duplicatedThumbnailsTable = new Dictionary<int, List<int>>();
            foreach ( IGrouping<double, KeyValuePair<int, double>> grouped in pointsGroupedByDuration )
            {
                List<int> duplicatedThumbnailValues = grouped.Select( t => t.Key ).ToList();
                // The key is the first identifier in each group. The renaming loop looks the group
                // up by that identifier, so a duplicate identifier across groups makes Add throw.
                duplicatedThumbnailsTable.Add( duplicatedThumbnailValues.First(), duplicatedThumbnailValues );
            }

            // Keeps the first point of each timestamp group, sorted by centisecond value, so the
            // ffmpeg output index i lines up with the i-th entry here. Output frames come out in
            // time order, and the renaming loop below relies on that ordering.
            IOrderedEnumerable<KeyValuePair<int, double>> uniqueIntervalThumbnails = pointsGroupedByDuration.Select( x => x.FirstOrDefault() ).OrderBy( x => x.Value );
            List<KeyValuePair<string, TimeSpan>> thumbnailFileNames = new List<KeyValuePair<string, TimeSpan>>();
            if ( !uniqueIntervalThumbnails.Any() )
            {
                return thumbnailFileNames;
            }
            // The read limit is the last point plus 60s of slack, so ffmpeg stops decoding soon
            // after the final needed frame. For example, a last point of 12000 centiseconds gives
            // -t 00:03:00.000.
            double durationSeconds = ( uniqueIntervalThumbnails.Last().Value / 100.0 ) + 60;

            // Patterns
            string inputPath = inputFilePath.Replace( '\\', '/' );
            string outputPath = Path.Combine( thumbnailsPath, thumbnailFilenamePrefix ).Replace( '\\', '/' );
            // The random suffix keeps ffmpeg's numbered outputs apart from the final files. That
            // matters because the final names are built from point identifiers and could collide
            // with the %d sequence.
            string outputPathGuid = outputPath + TalmevelGuid.NewGuid().ToString( "d" );
            String resize = GenerateResizeString( outputSize, thumbnailResizeMode );

            string outputExtension = ThumbnailExtensionConverter.ExtensionFromAccuracy( thumbnailAccuracy );

            IEnumerable<string> eqFilterPerThumbnail = uniqueIntervalThumbnails.Select( ( p ) =>
            {
                // With fps=100 and setpts=N, the pts equals the centisecond index, so eq(pts,235)
                // picks the frame at 2.35s. Points below 10 take frame n=0 instead, because a
                // snapped 0 may not match an exact pts.
                return ( p.Value < centisecondsToSnapToZero ) ? "eq(n\\,0)" : string.Format( "eq(pts\\,{0})", p.Value.ToString( CultureInfo.InvariantCulture ) );
            } );
            string eqFilter = string.Join( "+", eqFilterPerThumbnail );

            // Command that retrieves thumbnails
            string arguments =
                string.Format( "-y -loglevel warning "
                               + "-t {4} {6}"
                               + "-i \"{0}\" -vf fps=fps=100:start_time=0,setpts=N,select={1},setpts=N/TB,{2} -vsync vfr -start_number 0 \"{3}%d.{5}\"",
                               EscapeQuotedArgument( inputPath ),
                               eqFilter,
                               resize,
                               EscapeQuotedArgument( outputPathGuid ),
                               GetFFMpegDurationFormat( durationSeconds ),
                               outputExtension,
                               string.IsNullOrWhiteSpace( authorizationHeader ) ? string.Empty : $"-headers \"Authorization: {EscapeQuotedArgument( authorizationHeader )}\" "
                );

            // run FFMpeg
            string stdout;
            string stderr;
            int returnCode = RunCommand( PrependAssemblyDirectory( "ffmpeg.exe" ), arguments, ".", (int) Thumbnailer.MaxThumbnailingTime.TotalMilliseconds, out stdout, out stderr );
            if ( returnCode != 0 )
            {
                throw new Exception( string.Format( "Failed to extract specific thumbnails with exit code {0}: stdout={1}, stderr={2}", returnCode, stdout, stderr ) );
            }

            // Give the target points the correct identifiers
            int i = 0;
            foreach ( KeyValuePair<int, double> point in uniqueIntervalThumbnails )
            {
                string targetPath = string.Format( "{0}{1}.{2}", outputPathGuid, i, outputExtension );
                // A point beyond the end of the video yields no frame. Its identifiers are then
                // left out of the result rather than reported as a failure.
                if ( File.Exists( targetPath ) )
                {
                    // Put this thumbnail back into all the chapter points with the same timestamp
                    foreach ( int thumbnailForPoint in duplicatedThumbnailsTable[point.Key] )
                    {
                        string actualPath = string.Format( "{0}{1}.{2}", outputPath, thumbnailForPoint, outputExtension );
                        // File.Copy throws if actualPath already exists, so stale files from an
                        // earlier run with the same prefix make this method fail.
                        File.Copy( targetPath, actualPath );
                        // point.Value is in centiseconds, so multiplying by 10 gives milliseconds;
                        // 235 becomes 2350 ms.
                        thumbnailFileNames.Add( new KeyValuePair<string, TimeSpan>( actualPath, TimeSpan.FromMilliseconds( point.Value * 10 ) ) );
                    }

                    File.Delete( targetPath );
                }
                ++i;
            }

            return thumbnailFileNames;
        }

        /// <summary>
        /// Creates an absolute path to the requested file within the VideoThumbnailer assemblies directory.
        /// </summary>
        /// <param name="file">Filename to find within the VideoThumbnailer assemblies directory.</param>
        /// <returns>Absolute path to the VideoThumbnailer assemblies directory.</returns>    
        private static string PrependAssemblyDirectory( string file )
        {
            var uri = new UriBuilder( Assembly.GetExecutingAssembly().CodeBase );
            // CodeBase is a URI, so the percent-escapes are decoded to get a usable file path.
            var thisAssemblyPath = Uri.UnescapeDataString( uri.Path );
            var thumbnailerDirectory = Path.GetDirectoryName( thisAssemblyPath );
            var executablePath = Path.Combine( thumbnailerDirectory, file );
            return executablePath;
        }

        private static int RunCommand( string executablePath, string arguments, string workingDirectory, int timeout, out string stdout, out string stderr )
        {
            var stdoutCache = new StringBuilder();
            var stderrCache = new StringBuilder();

            using ( Process process = new Process() )
            {
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.Arguments = arguments;
                process.StartInfo.FileName = executablePath;
                process.StartInfo.WorkingDirectory = workingDirectory;

                process.OutputDataReceived += ( sender, args ) =>
                {
                    lock ( stdoutCache )
                    {
                        // Lines are joined without separators. A null Data value marks end of
                        // stream.
                        stdoutCache.Append( args.Data ?? string.Empty );
                    }
                };
                process.ErrorDataReceived += ( sender, args ) =>
                {
                    lock ( stderrCache )
                    {
                        stderrCache.Append( args.Data ?? string.Empty );
                    }
                };

                process.Start();

                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                // After a timeout the process is killed and -1 is returned. In that case ExitCode
                // is never read, because reading it would throw before the exit.
                bool finished = process.WaitForExit( timeout );
                if ( !finished )
                {
                    process.Kill();
                    stderrCache.Append( "**TIMEOUT REACHED**" );
                }
                else
                {
                    // The parameterless wait lets the asynchronous stdout and stderr readers
                    // finish after a timed wait succeeds.
                    process.WaitForExit();
                }

                lock ( stdoutCache )
                {
                    stdout = stdoutCache.ToString();
                }

                lock ( stderrCache )
                {
                    stderr = stderrCache.ToString();
                }

                return finished ? process.ExitCode : -1;
            }
        }
    }
}
