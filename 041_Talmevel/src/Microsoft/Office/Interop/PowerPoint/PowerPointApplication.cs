namespace Microsoft.Office.Interop.PowerPoint
{
#pragma warning disable

    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using Microsoft.Office.Core;

    /// <summary>
    /// The base of PowerPoint's collections: Count, and the items by 1-based index.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("91493450-5A91-11CF-8700-00AA0060263B")]
    public interface Collection : IEnumerable
    {
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(11)] get; }
    }

    /// <summary>
    /// An open presentation (the coclass interface over _Presentation).
    /// </summary>
    [ComImport, TypeIdentifier, Guid("9149349D-5A91-11CF-8700-00AA0060263B")]
    public interface Presentation : _Presentation
    {
    }

    /// <summary>
    /// A slide: its position in the presentation, and its picture exported to a file.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("91493445-5A91-11CF-8700-00AA0060263B")]
    public interface Slide
    {
        [DispId(2020)]
        int SlideIndex { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2020)] get; }

        /// <summary>
        /// Writes the slide as an image; FilterName is the graphics format ("PNG"), the scale in pixels.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2031)]
        void Export([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.BStr)] string FilterName, [In] int ScaleWidth = 0, [In] int ScaleHeight = 0);
    }

    /// <summary>
    /// The PowerPoint application: its presentations and windows, and its events (EApplication_Event).
    /// </summary>
    [ComImport, TypeIdentifier, Guid("91493442-5A91-11CF-8700-00AA0060263B")]
    public interface _Application
    {
        [DispId(2001)]
        Presentations Presentations { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2001)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2002)]
        DocumentWindows Windows { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2002)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2005)]
        SlideShowWindows SlideShowWindows { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2005)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2044)]
        ProtectedViewWindows ProtectedViewWindows { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2044)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2007)]
        string Version { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2007)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, TypeIdentifier, Guid("91493442-5A91-11CF-8700-00AA0060263B")]
    public interface Application : _Application, EApplication_Event
    {
    }

#pragma warning restore
}
