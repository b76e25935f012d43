/*
 * Bridges .NET event subscriptions to a COM connection point. Each add_ method finds the
 * connection point on first use, advises a new sink helper that carries just that one delegate,
 * and keeps the helper and its cookie in a list shared by the Finished, Info and Progress events.
 * Each remove_ method unadvises the first helper holding an equal delegate of its kind. When that
 * helper was the last one of any kind, it releases the connection point and clears both fields, so
 * the next add starts over through Init. Every access to this shared state runs under a lock on
 * the instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ASFCHOPLib
{
    #region EventProvider

    internal sealed partial class IASFChopperEvent_EventProvider
	: IASFChopperEvent_Event,
	  System.IDisposable
    {
	//
	// connection point container that manages sinks
	//
	private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
	//
	// management of sinks
	//
	private ArrayList m_aEventSinkHelpers;

	//
	// internal per sink management object
	//
	private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
	/// <summary>
	/// Looks up the connection point for the event interface named by the GUID below and starts an
	/// empty sink list. Both fields are set together here and cleared together in the remove
	/// methods, so add can test one field while remove tests the other.
	/// </summary>
	private void Init()
	{
		System.Runtime.InteropServices.ComTypes.IConnectionPoint rConnectionPoint = null;
		Guid aGUID = new Guid( new byte[] { 0xC9, 0xAB, 0x62, 0xC9, 0x2E, 0x1B, 0xD1, 0x11, 0x8D, 0xCF, 0x00, 0xA0, 0xC9, 0x2B, 0x50, 0x0F } );
		m_ConnectionPointContainer.FindConnectionPoint( ref aGUID, out rConnectionPoint );
		m_ConnectionPoint = rConnectionPoint;

		m_aEventSinkHelpers = new ArrayList();
	}

	public void add_Finished( IASFChopperEvent_FinishedEventHandler handler )
	{
		lock( this )
		{
			//
			// verify we've been initialized
			//
			if ( null == m_ConnectionPoint )
			{
				Init();
			}

			IASFChopperEvent_SinkHelper aSinkHelper = new IASFChopperEvent_SinkHelper();
			int iCookie;
			// Advise returns the cookie that Unadvise needs later, so the cookie is stored on the
			// helper before the helper joins the list.
			m_ConnectionPoint.Advise( aSinkHelper, out iCookie );
			aSinkHelper.m_dwCookie = iCookie;
			aSinkHelper.m_FinishedDelegate = handler;
			m_aEventSinkHelpers.Add( aSinkHelper );
		}
	}
	public void remove_Finished( IASFChopperEvent_FinishedEventHandler handler )
	{
		lock( this )
		{
			//
			// verify we've been initialized;  Unadvise upon a bogus connection point throws
			//
			if ( null == m_aEventSinkHelpers )
			{
				return;
			}

			// iLen counts sinks of all three events. For example, with Finished handler A and
			// Progress handler B registered, removing A sees iLen 2 and keeps the connection
			// point; removing B afterwards sees iLen 1 and releases it.
			int iLen = m_aEventSinkHelpers.Count;
			for ( int i = 0; i < iLen; i++ )
			{
				IASFChopperEvent_SinkHelper aSinkHelper = (IASFChopperEvent_SinkHelper) m_aEventSinkHelpers[i];

				if ( ( null != aSinkHelper.m_FinishedDelegate ) && aSinkHelper.m_FinishedDelegate.Equals( handler ) )
				{
					// Only the first matching helper is removed, so a handler added twice needs
					// two removes. A handler that was never added leaves everything unchanged.
					m_aEventSinkHelpers.RemoveAt( i );
					m_ConnectionPoint.Unadvise( aSinkHelper.m_dwCookie );
					if ( 1 >= iLen )
					{
					 	//release just to be clean
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_Info( IASFChopperEvent_InfoEventHandler handler )
	{
		lock( this )
		{
			//
			// verify we've been initialized
			//
			if ( null == m_ConnectionPoint )
			{
				Init();
			}

			IASFChopperEvent_SinkHelper aSinkHelper = new IASFChopperEvent_SinkHelper();
			int iCookie;
			m_ConnectionPoint.Advise( aSinkHelper, out iCookie );
			aSinkHelper.m_dwCookie = iCookie;
			aSinkHelper.m_InfoDelegate = handler;
			m_aEventSinkHelpers.Add( aSinkHelper );
		}
	}
	public void remove_Info( IASFChopperEvent_InfoEventHandler handler )
	{
		lock( this )
		{
			//
			// verify we've been initialized; Unadvise upon a bogus connection point throws
			//
			if ( null == m_aEventSinkHelpers )
			{
				return;
			}

			int iLen = m_aEventSinkHelpers.Count;
			for ( int i = 0; i < iLen; i++ )
			{
				IASFChopperEvent_SinkHelper aSinkHelper = (IASFChopperEvent_SinkHelper) m_aEventSinkHelpers[i];

				// Helpers made for the other events have a null Info delegate and are skipped
				// here.
				if ( ( null != aSinkHelper.m_InfoDelegate ) && aSinkHelper.m_InfoDelegate.Equals( handler ) )
				{
					m_aEventSinkHelpers.RemoveAt( i );
					m_ConnectionPoint.Unadvise( aSinkHelper.m_dwCookie );
					if ( 1 >= iLen )
					{
					 	//release just to be clean
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}
	public void add_Progress( IASFChopperEvent_ProgressEventHandler handler )
	{
		lock( this )
		{
			//
			// verify we've been initialized
			//
			if ( null == m_ConnectionPoint )
			{
				Init();
			}

			IASFChopperEvent_SinkHelper aSinkHelper = new IASFChopperEvent_SinkHelper();
			int iCookie;
			m_ConnectionPoint.Advise( aSinkHelper, out iCookie );
			aSinkHelper.m_dwCookie = iCookie;
			aSinkHelper.m_ProgressDelegate = handler;
			m_aEventSinkHelpers.Add( aSinkHelper );
		}
	}
	public void remove_Progress( IASFChopperEvent_ProgressEventHandler handler )
	{
		lock( this )
		{
			//
			// verify we've been initialized; Unadvise upon a bogus connection point throws
			//
			if ( null == m_aEventSinkHelpers )
			{
				return;
			}

			int iLen = m_aEventSinkHelpers.Count;
			for ( int i = 0; i < iLen; i++ )
			{
				IASFChopperEvent_SinkHelper aSinkHelper = (IASFChopperEvent_SinkHelper) m_aEventSinkHelpers[i];

				if ( ( null != aSinkHelper.m_ProgressDelegate ) && aSinkHelper.m_ProgressDelegate.Equals( handler ) )
				{
					m_aEventSinkHelpers.RemoveAt( i );
					m_ConnectionPoint.Unadvise( aSinkHelper.m_dwCookie );
					if ( 1 >= iLen )
					{
					 	//release just to be clean
						Marshal.ReleaseComObject( m_ConnectionPoint );
						m_ConnectionPoint = null;
						m_aEventSinkHelpers = null;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only stores the container, and no connection point is looked up until the first add. The
	/// cast throws if rObj does not support IConnectionPointContainer.
	/// </summary>
	public IASFChopperEvent_EventProvider( System.Object rObj )
	{
		m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) rObj;
	}
	public void Dispose()
	{
		// Runs the type's non-public instance Finalize method through reflection, then tells the
		// GC not to call it again.
		GetType().GetMethod( "Finalize", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( this, null );
		System.GC.SuppressFinalize( this );
	}
    }
    #endregion
}
