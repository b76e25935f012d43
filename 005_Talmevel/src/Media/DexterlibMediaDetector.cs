using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using Talmevel.Shared;
using Talmevel.LoggerLib;
using Talmevel.Media.Types;
using Talmevel.Shared.Helpers;

namespace Talmevel.Media
{
    /// <summary>
    /// Specify the method used for media detection.
    /// </summary>
    [Flags]
    public enum MediaDetectionMethods
    {
        /// <summary>
        /// An invalid (unitialized) state.
        /// </summary>
        Uninitialized = 0,
        /// <summary>
        /// Use DexterLib for media detection.
        /// </summary>
        DexterLib = 1,
        /// <summary>
        /// Use TalmevelMediaDetection for media detection.
        /// </summary>
        TalmevelMediaDetector = 2,
        /// <summary>
        /// Use all possible methods for media detection.
        /// </summary>
        All = Int32.MaxValue
    }

    public class DexterlibMediaDetector : SafeDisposable
    {
        /// <summary>
        /// Filename accessor.
        /// </summary>
        public string Filename
        {
            get
            {
                return m_strFilename;
            }
        }

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strVideoFile">Name of the media file.</param>
        public DexterlibMediaDetector( string strVideoFile)
        {
            SetMediaFile(strVideoFile);
        }
        #endregion

        #region Properties
 
        /// <summary>
        /// Duration.
        /// </summary>
        public double Duration
        {
            get
            {
                return m_dDuration;
            }
        }

        /// <summary>
        /// Width of video stream.
        /// </summary>
        public int Width
        {
            get
            {
                return m_iNativeWidth;
            }
        }

        /// <summary>
        /// Height of video stream.
        /// </summary>
        public int Height
        {
            get
            {
                return m_iNativeHeight;
            }
        }


        private float? savedRotation;

        /// <summary>
        /// Detects the rotation in degrees of the first video track
        /// </summary>
        public float Rotation
        {
            get
            {
                // The rotation is worked out once per loaded file. SetMediaFile clears the cache.
                if (savedRotation.HasValue)
                {
                    return savedRotation.Value;
                }

                // The cache is set to 0 before probing, so non-.mov files, and movies with no
                // video track that has a rotation matrix, report 0.
                savedRotation = 0;
                // currently .mov is the only MKV that we've seen rotated.
                if (Win32.GetFileExtension(m_pMediaDet.Filename).ToLowerInvariant().Equals(".mov"))
                {
                    if (hiddenForm == null)
                    {
                        // The hidden form holding the QuickTime control is created on first use
                        // and kept for later reads.
                        hiddenForm = new HiddenForm();
                    }

                    hiddenForm.axQTControl1.FileName = m_pMediaDet.Filename;
                    var movie = hiddenForm.axQTControl1.Movie;

                    if (movie != null)
                    {
                        var tracks = movie.Tracks;
                        // Only the first video track with a rotation matrix counts. Later tracks
                        // are not examined.
                        foreach (QTOLibrary.QTTrack track in tracks)
                        {
                            if (track.Kind.ToLowerInvariant().Equals("video"))
                            {
                                var matrix = track.Matrix;
                                // The track matrix's 2x2 part and its translation row are copied
                                // into an affine Drawing2D matrix.
                                var matrixVals = new System.Drawing.Drawing2D.Matrix(
                                    matrix.get_Element(0, 0), matrix.get_Element(0, 1),
                                    matrix.get_Element(1, 0), matrix.get_Element(1, 1),
                                    matrix.get_Element(2, 0), matrix.get_Element(2, 1));

                                if (MathHelpers.IsRotationMatrix(matrixVals))
                                {
                                    // This converts radians to degrees. For example, π/2 gives 90
                                    // and π gives 180.
                                    savedRotation = (float)(MathHelpers.GetRotationMatrixAngle(matrixVals) * 360 / (2 * Math.PI));
                                    return savedRotation.Value;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The cache already holds 0 at this point, so a later read returns 0
                        // instead of throwing again.
                        throw new ArgumentException(String.Format("Failed to load {0} in the QTOControl", m_pMediaDet.Filename), "m_pMediaDet");
                    }
                }

                return savedRotation.Value;
            }
        }

        /// <summary>
        /// Total video bitrate.
        /// </summary>
        public int VideoBitrate
        {
            get
            {
                return m_iVideoBitrate;
            }
        }
        #endregion

        #region Methods

        private Guid m_guMediaSubtypeVideo = Guid.Empty;
        private Guid m_guMediaSubtypeAudio = Guid.Empty;

        /// <summary>
        /// Set the media file on the Media Detector.
        /// </summary>
        /// <param name="mediaFilename">Media filename.</param>
        public void SetMediaFile( string mediaFilename )
        {
            try
            {
                if ( mediaFilename == null )
                    throw new ArgumentNullException("mediaFilename");
      
                // Reset all our state
                savedRotation = null;
                // This releases any previous MediaDet and clears the size, duration, bitrate and
                // subtypes, so values from a former file never carry over.
                ResetState();

                // Store the new path for future reference
                m_strFilename = mediaFilename;

                // Create an IMediaDet object
                m_pMediaDet = new DexterLib.MediaDetClass();

                // Loop until we find at least one valid stream
                bool bSoundCaptured = false;
                bool bVideoCaptured = false;

                // Set the filename
                try
                {
                    // Assigning Filename is what makes Dexter open the file. A failure here is
                    // handled by extension below.
                    m_pMediaDet.Filename = mediaFilename;
                }
                catch (System.Exception)
                {
                    // If we were unable to get the file name, we may have been given an mp3.
                    // Dexter has a hard time reading mp3 files for reasons.
                    if (Win32.GetFileExtension(mediaFilename).ToLower().Equals(".mp3"))
                    {
                        // This is an mp3 file.  We don't actually want to read the stream from
                        // the file, since it doesn't have one and tends to fail to flush it to
                        // null.  Instead, we will fake it and set the return to an audio stream
                        // of MPEG1Audio
                        bSoundCaptured = true;
                        // An .mp3 that Dexter cannot open is reported as audio only. Duration,
                        // size and bitrate stay 0 because the method returns before reading them.
                        m_guMediaSubtypeAudio = Constants.MEDIASUBTYPE_MPEG1Audio;

                        // skip the rest.
                        return;
                    }
                    else
                    {
                        // We aren't sure how to handle this so just rethrow the exception.
                        throw;
                    }
                }

                // sometimes .mpg and .mp2 file does not contain a stream
                // explicitly stated as video, but still contains video data.
                if (Win32.GetFileExtension(mediaFilename).ToLower().Equals(".mpg")
                    || Win32.GetFileExtension(mediaFilename).ToLower().Equals(".mp2"))
                {
                    // This is preset so that HasVideo is true for .mpg and .mp2 even when no
                    // stream is typed as video. A real video stream found below overwrites it with
                    // its own subtype.
                    m_guMediaSubtypeVideo = Constants.MEDIATYPE_VIDEO;
                }

                // The duration is read once for the whole file, before streams are selected.
                m_dDuration = m_pMediaDet.StreamLength;                

                // Streams are visited in order. Only the first video stream and the first audio
                // stream are recorded.
                for (int i = 0; i < m_pMediaDet.OutputStreams; i++)
                {
                    //  Get he streams
                    m_pMediaDet.CurrentStream = i;

                    if (m_pMediaDet.StreamType.Equals(Constants.MEDIATYPE_VIDEO) && (!bVideoCaptured))
                    {
                        // Get video mediatype
                        try
                        {
                            // Only VIDEOINFOHEADER and VIDEOINFOHEADER2 formats yield a size and
                            // bitrate. For any other format they stay 0.
                            if (m_pMediaDet.StreamMediaType.formattype == Constants.FORMAT_VideoInfo)
                            {
                                VideoInfoHeader VIH = (VideoInfoHeader)Marshal.PtrToStructure(m_pMediaDet.StreamMediaType.pbFormat, typeof(VideoInfoHeader));
                                m_iNativeWidth = VIH.BmiHeader.biWidth;
                                m_iNativeHeight = VIH.BmiHeader.biHeight;
                                m_iVideoBitrate = VIH.BitRate;
                            }
                            if (m_pMediaDet.StreamMediaType.formattype == Constants.FORMAT_VideoInfo2)
                            {
                                VideoInfoHeader2 VIH2 = (VideoInfoHeader2)Marshal.PtrToStructure(m_pMediaDet.StreamMediaType.pbFormat, typeof(VideoInfoHeader2));
                                m_iNativeWidth = VIH2.BmiHeader.biWidth;
                                m_iNativeHeight = VIH2.BmiHeader.biHeight;
                                m_iVideoBitrate = VIH2.BitRate;
                            }
                        }
                        // dexter unreliable. Suppress exception.
                        catch
                        {
                        }

                        // Round width height grabbed from Dexterlib up to closest multiple of 4, important for formats like MPG
                        m_iNativeWidth = (int)Math.Ceiling((double)m_iNativeWidth / 4) * 4;
                        // The rounding also runs when the header read failed, where 0 stays 0. For
                        // example, 718x478 becomes 720x480, while 640 is unchanged.
                        m_iNativeHeight = (int)Math.Ceiling((double)m_iNativeHeight / 4) * 4;

                        // The subtype is taken even if reading the header threw, so HasVideo still
                        // reports the stream.
                        m_guMediaSubtypeVideo = m_pMediaDet.StreamMediaType.subtype;
                        bVideoCaptured = true;
                    }

                    if (m_pMediaDet.StreamType.Equals(Constants.MEDIATYPE_AUDIO) && !bSoundCaptured)
                    {
                        m_guMediaSubtypeAudio = m_pMediaDet.StreamMediaType.subtype;
                        // Only the subtype is kept for audio. No audio size or rate is stored.
                        bSoundCaptured = true;
                    }
                }
            }
            catch ( Exception ex )
            {
                // Log, release and re-throw.
                Logger.Log(ex, typeof(MediaDetector), String.Format( "Unable to set filename on MediaDetector for file {0}.", mediaFilename ), Severity.Info );
                // After a failure the fields keep the reset values, and the MediaDet is released
                // before the exception propagates.
                ReleaseMediaDet();
                throw; 
            }
        }

        /// <summary>
        /// Check if media file loaded is WMV
        /// </summary>
        /// <returns>true if WMV, otherwise false</returns>
        public bool FileIsWMV()
        {
            // Check video media subtype
            bool bVideoIsWMV = false;
            bool bAudioIsWMA = false;

            List<Guid> wmvGuids = new List<Guid>();
            // Only these two video subtypes count as Windows Media video.
            wmvGuids.Add(Constants.MEDIASUBTYPE_WMVA); // windows media video advanced profile (?)
            wmvGuids.Add(Constants.MEDIASUBTYPE_WVC1); // Windows video codec 1
            if (wmvGuids.Contains(m_guMediaSubtypeVideo))
            {
                bVideoIsWMV = true;
            }

            if (m_guMediaSubtypeAudio != Guid.Empty)
            {
                List<Guid> wmaGuids = new List<Guid>();
                // WMA9 is the only audio subtype accepted as Windows Media audio.
                wmaGuids.Add(Constants.MEDIASUBTYPE_WMA9); // windows media audio 9, the only wma guid seen so far

                if (wmaGuids.Contains(m_guMediaSubtypeAudio))
                {
                    bAudioIsWMA = true;
                }
            }

            // A missing stream counts as a match, so an audio-only WMA file is true, and so is a
            // file with neither stream detected.
            if ((bAudioIsWMA || m_guMediaSubtypeAudio == Guid.Empty) &&
                (bVideoIsWMV || m_guMediaSubtypeVideo == Guid.Empty))
                return true;
            return false;
        }

        /// <summary>
        /// Check if media file loaded has audio stream.
        /// </summary>
        public bool HasAudio()
        {
            // An empty GUID means no audio stream was recorded, either after a reset or when the
            // file has none.
            return m_guMediaSubtypeAudio != Guid.Empty;
        }

        /// <summary>
        /// Check if media file loaded has video stream.
        /// </summary>
        public bool HasVideo()
        {
            // For .mpg and .mp2 this is true even without a detected video stream, because of the
            // preset subtype.
            return m_guMediaSubtypeVideo != Guid.Empty;
        }

        /// <summary>
        /// Releae reference of IMediaDet object
        /// </summary>
        private void ReleaseMediaDet()
        {
            if (m_pMediaDet != null)
            {
                // The COM reference is released and the field cleared, so repeated calls and a
                // later Dispose do nothing further.
                Marshal.ReleaseComObject(m_pMediaDet);
                m_pMediaDet = null;
            }
        }

        /// <summary>
        /// CleanupDisposableObjects
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            // The Dexter COM object is released here rather than in CleanupUnmanagedResources.
            // That method is empty in this class.
            ReleaseMediaDet();
        }

        /// <summary>
        /// CleanupUnmanagedResources
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Private member which contains IMediaDet object
        /// </summary>
        private DexterLib.MediaDet m_pMediaDet;
        /// <summary>
        /// Width of Video Stream
        /// </summary>
        private int m_iNativeWidth;
        /// <summary>
        /// Height of Video Stream
        /// </summary>
        private int m_iNativeHeight;
        /// <summary>
        /// Media file name loaded
        /// </summary>
        private String m_strFilename;
        /// <summary>
        /// Duration of media file loaded
        /// </summary>
        private double m_dDuration;
        /// <summary>
        /// Bit rate of video stream.
        /// </summary>
        private int m_iVideoBitrate;

        /// <summary>
        /// Used to retrieve rotation degrees
        /// </summary>
        private HiddenForm hiddenForm;

        #endregion

        /// <summary>
        /// Resets the internal state of the MediaDetector.  Cleans up any COM objects currently loaded
        /// </summary>
        protected void ResetState()
        {
            // Release any COM objects we own
            ReleaseMediaDet();

            // Reset file props
            m_iNativeWidth = 0;
            // Zero is the "unknown" value that callers see when no video header is read.
            m_iNativeHeight = 0;
            m_dDuration = 0;
            m_iVideoBitrate = 0;

            // Clear out mediaDet properties
            m_guMediaSubtypeVideo = Guid.Empty;
            // Clearing both subtypes makes HasAudio and HasVideo false until a new file is loaded.
            m_guMediaSubtypeAudio = Guid.Empty;
        }
    }
}
