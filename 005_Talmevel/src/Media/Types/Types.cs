using System;
using System.Runtime.InteropServices;

namespace Talmevel.Media.Types
{
    /// <summary>
    /// .NET presentation of the BITMAPINFOHEADER struct. 
    /// Since this struct is used as a field in a native struct being sent
    /// to unmanaged code, we must layout the struct explicitly
    /// instead of using the default AUTO. This will make it so that the size
    /// of this struct will be exactly 40 bytes (give or take padding).
    ///
    /// Struct layout with pack of 1:
    /// 4 byte boundaries:
    /// uint biSize
    /// int biWidth
    /// int biHeight
    /// 2 byte boundaries:
    /// short biPlanes
    /// short biBitCount
    /// 4 byte:
    /// uint biCompression
    /// uint biSizeImage
    /// int biXPelsPerMeter
    /// int biYPelsPerMeter
    /// uint biClrUsed
    /// uint biClrImportant
    /// ==== Size 40 ====
    /// 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BITMAPINFOHEADER
    {
        /// <summary>
        /// Size of the struct
        /// </summary>
        public uint biSize;

        /// <summary>
        /// Width of the image in pixels
        /// </summary>
        public int biWidth;

        /// <summary>
        /// Height of the image in pixels
        /// </summary>
        public int biHeight;

        /// <summary>
        /// Must be 1
        /// </summary>
        public short biPlanes;

        /// <summary>
        /// Must be 24
        /// </summary>
        public short biBitCount;

        /// <summary>
        /// Compression type. Use 'MAKEFOURCC' or <see cref="Talmevel.Shared.Media.MediaTrackInfo.FourCC"/>
        /// </summary>
        public uint biCompression;

        /// <summary>
        /// Size in bytes of image
        /// </summary>
        public uint biSizeImage;

        /// <summary>
        /// Planner horizontal resolution
        /// </summary>
        public int biXPelsPerMeter;

        /// <summary>
        /// Planner vertical resolution
        /// </summary>
        public int biYPelsPerMeter;

        /// <summary>
        /// Number of color indices in use
        /// </summary>
        public uint biClrUsed;

        /// <summary>
        /// Number of color indices that are important
        /// </summary>
        public uint biClrImportant;
    }

    /// <summary>
    /// .Net presentation of the RECT struct.
    /// </summary>
    public struct RECT
    {
        /// <summary>
        /// Left
        /// </summary>
        public int left;
        /// <summary>
        /// Top
        /// </summary>
        public int top;
        /// <summary>
        /// Right
        /// </summary>
        public int right;
        /// <summary>
        /// Bottom
        /// </summary>
        public int bottom;
    } ;


    /// <summary>
    /// .NET presentation of the C VIDEOINFOHEADER struct.
    /// </summary>
    public struct VideoInfoHeader
    {
        /// <summary>
        /// Source Rect
        /// </summary>
        public RECT SrcRect;
        /// <summary>
        /// Target Rect
        /// </summary>
        public RECT TargetRect;
        /// <summary>
        /// Bit Rate
        /// </summary>
        public int BitRate;
        /// <summary>
        /// Bit Error Rate
        /// </summary>
        public int BitErrorRate;
        /// <summary>
        /// Avg Time Per Frame
        /// </summary>
        public Int64 AvgTimePerFrame;
        /// <summary>
        /// Bitmap Info Header
        /// </summary>
        public BITMAPINFOHEADER BmiHeader;
    } ;

    /// <summary>
    /// .NET presentation of C VIDEOINFOHEADER2 struct.
    /// </summary>
    public struct VideoInfoHeader2
    {
        /// <summary>
        /// Source Rect
        /// </summary>
        public RECT SrcRect;
        /// <summary>
        /// Target Rect
        /// </summary>
        public RECT TargetRect;
        /// <summary>
        /// Bit Rate
        /// </summary>
        public int BitRate;
        /// <summary>
        /// Bit Error Rate
        /// </summary>
        public int BitErrorRate;
        /// <summary>
        /// Avg Time Per Frame
        /// </summary>
        public Int64 AvgTimePerFrame;
        /// <summary>
        /// Interlace Flags
        /// </summary>
        public int InterlaceFlags;
        /// <summary>
        /// Copy Protect Flags
        /// </summary>
        public int CopyProtectFlags;
        /// <summary>
        /// Picture Aspect Ratio X
        /// </summary>
        public int PictAspectRatioX; 
        /// <summary>
        /// Picture Aspect Ratio Y
        /// </summary>
        public int PictAspectRatioY;
        /// <summary>
        /// Control Flags
        /// </summary>
        public int ControlFlags;
        /// <summary>
        /// Reserved2
        /// </summary>
        public int Reserved2;
        /// <summary>
        /// Bitmap Info Header
        /// </summary>        
        public BITMAPINFOHEADER BmiHeader;
    } ;
}
