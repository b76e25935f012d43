/*
 * Declares COM interop interfaces for PowerPoint's document window and its window collection,
 * exposing only the members read here: a window's caption and HWND, and the collection's count.
 * Each getter has no managed body and is bound by DispId to the PowerPoint COM object.
 * TypeIdentifier marks these declarations for type equivalence with PowerPoint's own interop
 * types.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
#pragma warning disable

    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using Microsoft.Office.Core;

    /// <summary>
    /// ReqWin=WIN32,WIN16
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("91493457-5A91-11CF-8700-00AA0060263B")]
    [DefaultMember("Caption")]
    public interface DocumentWindow
    {
        /// <summary>
        /// Type=string
        /// Get=r
        /// </summary>
        [DispId(0)]
        string Caption
        {
            // InternalCall with ComImport sends this call to the COM object, and the BSTR result
            // is marshalled to a managed string.
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Type=int
        /// Get=r
        /// </summary>
        [DispId(2020)]
        int HWND
        {
            [DispId(2020)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }

    /// <summary>
    /// ReqWin=WIN32,WIN16
    /// </summary>
    [TypeIdentifier]
    [Guid("91493455-5A91-11CF-8700-00AA0060263B")]
    [DefaultMember("Item")]
    [ComImport]
    public interface DocumentWindows : Collection
    {
        /// <summary>
        /// Type=int
        /// Get=r
        /// </summary>
        [DispId(11)]
        new int Count
        {
            // `new` hides the inherited Count, so code typed as DocumentWindows uses this DispId
            // 11 getter.
            [DispId(11)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }

#pragma warning restore
}
