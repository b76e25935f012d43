/*
 * Declares the COM interop surface for a chopper component and routes its events to managed
 * delegates. ASFChopperClass is the imported coclass, and its Start, Stop and set_CommandEntry
 * calls go straight to the COM object. IASFChopperEvent is the outgoing event interface, with
 * Finished, Info and Progress notifications. IASFChopper_SinkHelper implements that interface and
 * forwards each notification to a delegate field whose signature matches it.
 */
namespace ASFCHOPLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///Der Koordinator für die Ereignisroutine der Schnittstelle IASFChopperEvent.
    ///</summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IASFChopperEvent_SinkHelper : IASFChopperEvent {
        
        /// <summary>
        /// Set to 0 in the constructor; nothing in this class reads it again.
        /// </summary>
        public int m_dwCookie;
        
        public IASFChopperEvent_FinishedEventHandler m_FinishedDelegate;
        
        public IASFChopperEvent_InfoEventHandler m_InfoDelegate;
        
        public IASFChopperEvent_ProgressEventHandler m_ProgressDelegate;

        /// <summary>
        /// Internal, so only code in this assembly can create a sink, and every handler starts
        /// unattached.
        /// </summary>
        internal IASFChopperEvent_SinkHelper() {
            m_dwCookie = 0;
            m_FinishedDelegate = null;
            m_InfoDelegate = null;
            m_ProgressDelegate = null;
        }

        /// <summary>
        /// Returns the attached handler's result; with no handler attached it returns 0, so the
        /// notification is acknowledged without effect.
        /// </summary>
        public int Finished(int a) {
            if ((m_FinishedDelegate != null)) {
                return m_FinishedDelegate(a);
            }
            return 0;
        }
        
        /// <summary>
        /// Passes the variant value through to the handler untouched, and returns 0 when no handler
        /// is attached.
        /// </summary>
        public int Info(int a, object b) {
            if ((m_InfoDelegate != null)) {
                return m_InfoDelegate(a, b);
            }
            return 0;
        }
        
        /// <summary>
        /// Like Finished, returns 0 when no handler is attached.
        /// </summary>
        public int Progress(int a) {
            if ((m_ProgressDelegate != null)) {
                return m_ProgressDelegate(a);
            }
            return 0;
        }
    }
    
    [ComImport()]
    [Guid("C962ABC9-1B2E-11D1-8DCE-00A0C92B500F")]
    [TypeLibType(((short)(2)))]
    [ClassInterface(((short)(0)))]
    [ComSourceInterfaces("ASFCHOPLib.IASFChopperEvent\0\0")]
    public class ASFChopperClass : IASFChopper, ASFChopper, IASFChopperEvent_Event {
        
        /// <summary>
        /// The extern InternalCall declaration has no managed body, so the runtime dispatches the
        /// call to the COM object under the same DispId as IASFChopper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void set_CommandEntry([In()] int mstime, [In()] [MarshalAs(UnmanagedType.BStr)] string type, [In()] [MarshalAs(UnmanagedType.BStr)] string p2);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void Start();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Stop();
    }
    
    [ComImport()]
    [TypeLibType(((short)(4160)))]
    [Guid("C962ABC8-1B2E-11D1-8DCE-00A0C92B500F")]
    public interface IASFChopper {
        
        [DispId(13)]
        void set_CommandEntry([In()] int mstime, [In()] [MarshalAs(UnmanagedType.BStr)] string type, [In()] [MarshalAs(UnmanagedType.BStr)] string p2);
        
        [DispId(14)]
        void Start();
        
        [DispId(15)]
        void Stop();
    }
    
    [ComImport()]
    [Guid("C962ABC9-1B2E-11D1-8DCF-00A0C92B500F")]
    [TypeLibType(((short)(4096)))]
    [InterfaceType(((short)(2)))]
    public interface IASFChopperEvent {
        
        /// <summary>
        /// PreserveSig hands the int result back unchanged instead of turning failures into
        /// exceptions.
        /// </summary>
        [PreserveSig()]
        [DispId(1)]
        int Finished([In()] int hr);
        
        [PreserveSig()]
        [DispId(2)]
        int Info([In()] int InfoID, [In()] [MarshalAs(UnmanagedType.Struct)] object val);
        
        [PreserveSig()]
        [DispId(3)]
        int Progress([In()] int Percent);
    }
    
    /// <summary>
    /// Each delegate has the same signature as its event method, so the sink can forward calls
    /// without conversion.
    /// </summary>
    [ComVisible(false)]
    public delegate int IASFChopperEvent_FinishedEventHandler([In()] int hr);
    
    [ComVisible(false)]
    public delegate int IASFChopperEvent_InfoEventHandler([In()] int InfoID, [In()] [MarshalAs(UnmanagedType.Struct)] object val);
    
    [ComVisible(false)]
    public delegate int IASFChopperEvent_ProgressEventHandler([In()] int Percent);
}
