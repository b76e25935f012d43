/*
 * Declares embedded COM interop types for driving PowerPoint through automation. EApplication
 * lists application events by dispatch id, and EApplication_Event re-exposes the same events as
 * .NET events whose delegates carry the same presentation or window argument. The other interfaces
 * reach from Presentations.Open down to page size, saving, slide show start-up and the running
 * show's window, view and slide. Members have no C# bodies: the runtime forwards each call to the
 * underlying COM object, which identifies the member by its declared DispId.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using Microsoft.Office.Core;

    /// <summary>
    /// TypeIdentifier makes this local declaration equivalent to the PowerPoint type with the same
    /// GUID, so the program can use it without referencing an interop assembly at run time.
    /// </summary>
    [TypeIdentifier]
    [ComImport, Guid("914934C2-5A91-11CF-8700-00AA0060263B")]
    public interface EApplication
    {
        /// <summary>
        /// PowerPoint calls into a sink by dispatch id, so each number here must match the event's
        /// id in the type library; renaming the method is harmless, but changing the id means the
        /// handler is never reached.
        /// </summary>
        [DispId(2004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PresentationClose([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);

        [DispId(2006)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PresentationOpen([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);

        [DispId(2011)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SlideShowBegin([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

        [DispId(2012)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SlideShowNextBuild([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

        [DispId(2013)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SlideShowNextSlide([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

        /// <summary>
        /// Unlike the other slide show events, SlideShowEnd hands over the Presentation rather than
        /// a SlideShowWindow, so handlers must not expect a window here.
        /// </summary>
        [DispId(2014)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SlideShowEnd([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);

        [DispId(2029)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ProtectedViewWindowActivate([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow ProtViewWindow);
    }

    /// <summary>
    /// ComEventInterface ties these events to EApplication as both the source interface and the
    /// event provider; adding a handler to one of these events is what connects the program to
    /// PowerPoint's application events.
    /// </summary>
    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_Event"), ComEventInterface(typeof(EApplication), typeof(EApplication))]
    public interface EApplication_Event
    {
        event EApplication_PresentationCloseEventHandler PresentationClose;

        event EApplication_PresentationOpenEventHandler PresentationOpen;

        event EApplication_SlideShowBeginEventHandler SlideShowBegin;

        event EApplication_SlideShowNextBuildEventHandler SlideShowNextBuild;

        event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;

        event EApplication_SlideShowEndEventHandler SlideShowEnd;

        event EApplication_ProtectedViewWindowActivateEventHandler ProtectedViewWindowActivate;
    }

    /// <summary>
    /// Each delegate mirrors the matching EApplication method, including the interface marshalling
    /// of its argument, so a handler receives the COM object that PowerPoint passes.
    /// </summary>
    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_PresentationCloseEventHandler")]
    public delegate void EApplication_PresentationCloseEventHandler([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_PresentationOpenEventHandler")]
    public delegate void EApplication_PresentationOpenEventHandler([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_ProtectedViewWindowActivateEventHandler")]
    public delegate void EApplication_ProtectedViewWindowActivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow ProtViewWindow);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowBeginEventHandler")]
    public delegate void EApplication_SlideShowBeginEventHandler([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowEndEventHandler")]
    public delegate void EApplication_SlideShowEndEventHandler([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowNextBuildEventHandler")]
    public delegate void EApplication_SlideShowNextBuildEventHandler([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_SlideShowNextSlideEventHandler")]
    public delegate void EApplication_SlideShowNextSlideEventHandler([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    [TypeIdentifier, ComImport, Guid("91493466-5A91-11CF-8700-00AA0060263B")]
    public interface PageSetup
    {
        /// <summary>
        /// Getter and setter share dispatch id 2004. Ids are scoped to their interface, so the same
        /// 2004 on EApplication.PresentationClose or SlideShowView.Slide names a different member.
        /// </summary>
        [DispId(2004)]
        float SlideHeight { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2004)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2004)] [param: In] set; }

        [DispId(2005)]
        float SlideWidth { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2005)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2005)] [param: In] set; }
    }

    /// <summary>
    /// PowerPoint receives these values as plain integers, so each must stay equal to its type
    /// library constant. The sequence skips 9 and jumps from 39 to 64000; renumbering to close
    /// either gap would make PowerPoint pick the wrong format.
    /// </summary>
    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType"), Guid("01F8F37D-78D4-4920-B2A2-227B23A7ED66")]
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsPowerPoint7 = 2,
        ppSaveAsPowerPoint4 = 3,
        ppSaveAsPowerPoint3 = 4,
        ppSaveAsTemplate = 5,
        ppSaveAsRTF = 6,
        ppSaveAsShow = 7,
        ppSaveAsAddIn = 8,
        ppSaveAsPowerPoint4FarEast = 10,
        /// <summary>
        /// SaveCopyAs uses this member when the caller gives no format.
        /// </summary>
        ppSaveAsDefault = 11,
        ppSaveAsHTML = 12,
        ppSaveAsHTMLv3 = 13,
        ppSaveAsHTMLDual = 14,
        ppSaveAsMetaFile = 15,
        ppSaveAsGIF = 16,
        ppSaveAsJPG = 17,
        ppSaveAsPNG = 18,
        ppSaveAsBMP = 19,
        ppSaveAsWebArchive = 20,
        ppSaveAsTIF = 21,
        ppSaveAsPresForReview = 22,
        ppSaveAsEMF = 23,
        ppSaveAsOpenXMLPresentation = 24,
        ppSaveAsOpenXMLPresentationMacroEnabled = 25,
        ppSaveAsOpenXMLTemplate = 26,
        ppSaveAsOpenXMLTemplateMacroEnabled = 27,
        ppSaveAsOpenXMLShow = 28,
        ppSaveAsOpenXMLShowMacroEnabled = 29,
        ppSaveAsOpenXMLAddin = 30,
        ppSaveAsOpenXMLTheme = 31,
        ppSaveAsPDF = 32,
        ppSaveAsXPS = 33,
        ppSaveAsXMLPresentation = 34,
        ppSaveAsOpenDocumentPresentation = 35,
        ppSaveAsOpenXMLPicturePresentation = 36,
        ppSaveAsWMV = 37,
        ppSaveAsStrictOpenXMLPresentation = 38,
        ppSaveAsMP4 = 39,
        ppSaveAsExternalConverter = 64000
    }

    [DefaultMember("Item"), TypeIdentifier, Guid("91493462-5A91-11CF-8700-00AA0060263B"), ComImport]
    public interface Presentations : Collection
    {
        /// <summary>
        /// The new modifier hides the Count inherited from Collection and binds this one to
        /// dispatch id 11; the same pattern repeats on the other collections below.
        /// </summary>
        [DispId(11)]
        new int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(11)] get; }

        /// <summary>
        /// Called with only a file name, the defaults open the file editable, titled and in a
        /// window. Pass msoTrue for ReadOnly or msoFalse for WithWindow to change that.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(2005)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Presentation Open([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] MsoTriState ReadOnly = MsoTriState.msoFalse, [In] MsoTriState Untitled = MsoTriState.msoFalse, [In] MsoTriState WithWindow = MsoTriState.msoTrue);
    }

    [TypeIdentifier, DefaultMember("Caption"), Guid("BA72E55A-4FF5-48F4-8215-5505F990966F"), ComImport]
    public interface ProtectedViewWindow
    {
        /// <summary>
        /// Dispatch id 0 makes Caption the object's default value, in step with the DefaultMember
        /// attribute on the interface.
        /// </summary>
        [DispId(0)]
        string Caption { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [TypeIdentifier, DefaultMember("Item"), ComImport, Guid("BA72E559-4FF5-48F4-8215-5505F990966F")]
    public interface ProtectedViewWindows : Collection
    {
        [DispId(11)]
        new int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(11)] get; }
    }

    [TypeIdentifier, Guid("9149345A-5A91-11CF-8700-00AA0060263B"), ComImport]
    public interface SlideShowSettings
    {
        /// <summary>
        /// Starting the show returns its window, which is the same kind of object the
        /// SlideShowBegin and SlideShowNextSlide events deliver.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2008)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SlideShowWindow Run();
    }

    [ComImport, Guid("91493459-5A91-11CF-8700-00AA0060263B"), TypeIdentifier]
    public interface SlideShowView
    {
        [DispId(2004)]
        Slide Slide { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2004)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("91493453-5A91-11CF-8700-00AA0060263B"), TypeIdentifier, ComImport]
    public interface SlideShowWindow
    {
        /// <summary>
        /// View leads to the slide on screen. For example, window.View.Slide reads the current
        /// slide, and window.Presentation leads back to its deck.
        /// </summary>
        [DispId(2003)]
        SlideShowView View { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2003)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2004)]
        Presentation Presentation { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2004)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// The window handle comes back as a 32-bit int; wrap it with new IntPtr(value) before
        /// passing it to Win32 calls that expect a handle.
        /// </summary>
        [DispId(2010)]
        int HWND { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2010)] get; }
    }

    [TypeIdentifier, ComImport, Guid("91493456-5A91-11CF-8700-00AA0060263B")]
    public interface SlideShowWindows : Collection
    {
        [DispId(11)]
        new int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(11)] get; }

        /// <summary>
        /// Dispatch id 0 makes this the collection's default Item. Office collections count from 1,
        /// so valid indexes run from 1 to Count; with two shows running, this[1] and this[2] are
        /// the valid reads.
        /// </summary>
        [DispId(0)]
        SlideShowWindow this[[In] int Index] { [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [TypeIdentifier, ComImport, Guid("9149349D-5A91-11CF-8700-00AA0060263B")]
    public interface _Presentation
    {
        [DispId(2012)]
        PageSetup PageSetup { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2012)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2015)]
        SlideShowSettings SlideShowSettings { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2015)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2024)]
        string FullName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2024)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Saved is a tri-state rather than a bool. Read msoTrue as no unsaved changes; setting it
        /// to msoTrue marks the presentation as unchanged without writing anything.
        /// </summary>
        [DispId(2027)]
        MsoTriState Saved { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2027)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2027)] [param: In] set; }

        /// <summary>
        /// Writes a copy to FileName while the open presentation keeps its own FullName. With no
        /// format given, the copy uses ppSaveAsDefault.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2037)]
        void SaveCopyAs([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, [In] MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2039)]
        void Close();

        [DispId(2047)]
        SlideShowWindow SlideShowWindow { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2047)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
