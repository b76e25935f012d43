// Stand-in for the parts of the ASFCHOPLib COM interop (012) that the tree lacks: the coclass interface ASFChopper, the
// event interface IASFChopperEvent_Event and the other half of IASFChopperEvent_EventProvider (its finalizer, which
// Dispose reaches by reflection). The native ASF chopper COM server itself is Windows-only and not rebuilt; nothing in
// the tree creates it or subscribes to its events, so the event interface carries no members here.
using System;
using System.Runtime.InteropServices;

namespace ASFCHOPLib
{
    [ComImport]
    [Guid("C962ABC8-1B2E-11D1-8DCE-00A0C92B500F")]
    [CoClass(typeof(ASFChopperClass))]
    public interface ASFChopper : IASFChopper, IASFChopperEvent_Event
    {
    }

    [ComVisible(false)]
    [ComEventInterface(typeof(IASFChopperEvent), typeof(IASFChopperEvent_EventProvider))]
    public interface IASFChopperEvent_Event
    {
    }

    internal sealed partial class IASFChopperEvent_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        ~IASFChopperEvent_EventProvider()
        {
            try
            {
                if (m_ConnectionPoint == null)
                {
                    return;
                }

                foreach (IASFChopperEvent_SinkHelper aSinkHelper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(aSinkHelper.m_dwCookie);
                }

                m_aEventSinkHelpers.Clear();
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
            }
            catch (Exception)
            {
                // A finalizer must not throw; the COM server may already be gone.
            }
        }
    }
}
