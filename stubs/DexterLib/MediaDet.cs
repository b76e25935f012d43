// Stand-in for the DexterLib COM interop (DirectShow Editing Services' media detector, qedit.dll's MediaDet), with the
// members 005's DexterlibMediaDetector calls. DirectShow is a Windows component that is not rebuilt here: creating a
// MediaDetClass fails as it does where the COM class is not registered (REGDB_E_CLASSNOTREG).
using System;
using System.Runtime.InteropServices;

namespace DexterLib
{
    public interface MediaDet
    {
        string Filename { get; set; }

        double StreamLength { get; }

        int OutputStreams { get; }

        int CurrentStream { get; set; }

        Guid StreamType { get; }

        _AMMediaType StreamMediaType { get; }
    }

    public class MediaDetClass : MediaDet
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public MediaDetClass()
        {
            throw new COMException("The DirectShow media detector (qedit.dll MediaDet) is not available here.", REGDB_E_CLASSNOTREG);
        }

        public string Filename { get; set; }

        public double StreamLength { get; }

        public int OutputStreams { get; }

        public int CurrentStream { get; set; }

        public Guid StreamType { get; }

        public _AMMediaType StreamMediaType { get; }
    }

    /// <summary>
    /// DirectShow's AM_MEDIA_TYPE: the subtype and the format block's type and pointer, which the detector reads.
    /// </summary>
    public struct _AMMediaType
    {
        public Guid subtype;
        public Guid formattype;
        public IntPtr pbFormat;
    }
}
