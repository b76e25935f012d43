/*
 * A user control lets the user pick a session, and optionally a session group, to record into, or
 * start a quick recording with no session. The choice is written into the parent's current
 * recording info. When the control loads, it sets up the embedded session chooser so that a chosen
 * session goes to RecordToSession. RecordToSession also sets and locks the parent's broadcast
 * flag, then closes the chooser. A separate button opens the server's create-folder page in an
 * external process.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.ServiceModel;

using DialogResult = System.Windows.Forms.DialogResult;

using System.Diagnostics;
using Talmevel.LoggerLib;

namespace Talmevel.Recorder
{
  /// <summary>
  /// Interaction logic for CreateRecording.xaml
  /// </summary>
  public partial class CreateRecording : UserControl
  {
    Recording m_pParent;

    public CreateRecording(Recording pParent)
    {
      InitializeComponent();
      this.Loaded += new RoutedEventHandler(CreateRecording_Loaded);
      m_pParent = pParent;
    }

    void CreateRecording_Loaded(object sender, RoutedEventArgs e)
    {
      m_sessionChooser.ActionButtonText = Properties.Resources.SessionChooser_CreateRecording_ActionButtonText;
      m_sessionChooser.AddButtonText = Properties.Resources.SessionChooser_CreateRecording_AddButtonText;
      m_sessionChooser.OnSessionChosen = new SessionChooser.SessionChosenCallback(RecordToSession);
    }

    public void RecordToSession(RecorderService.SimpleSession session,
                                RecorderService.SimpleSessionGroup sessionGroup)
    {
      if (m_pParent != null)
      {
        // The session info is written only when the session, current recording and its info all
        // exist; any other case unlocks the broadcast checkbox instead.
        if (null != session && null != m_pParent.CurrentRecording && null != m_pParent.CurrentRecording.RecordingInfo)
        {
          m_pParent.CurrentRecording.RecordingInfo.SessionID = session.publicID;
          m_pParent.CurrentRecording.RecordingInfo.SessionLabel = session.longName;

          // Lock the broadcast checkbox once a session has been selected            
          m_pParent.Broadcast = session.isBroadcast;
          m_pParent.IsBroadcastLocked = true;
        }
        else
        {
          m_pParent.IsBroadcastLocked = false;
        }

        // A null group leaves any earlier group ID and label unchanged.
        if (null != sessionGroup && null != m_pParent.CurrentRecording && null != m_pParent.CurrentRecording.RecordingInfo)
        {
          m_pParent.CurrentRecording.RecordingInfo.SessionGroupID = sessionGroup.publicID;
          m_pParent.CurrentRecording.RecordingInfo.SessionGroupLabel = sessionGroup.longName;
        }

        // The chooser closes whether or not anything was written, as long as a parent exists.
        m_pParent.CloseSessionChooser();
      }
    }

    /// <summary>
    /// Both IDs are Guid.Empty, but the session object is non-null, so RecordToSession still locks
    /// broadcast to that new session's isBroadcast value.
    /// </summary>
    void Record_Click(object sender, RoutedEventArgs e)
    {
      // Quick record but no session
      RecorderService.SimpleSession pSession = new RecorderService.SimpleSession()
      {
        publicID = Guid.Empty,
        // Generate session name in the same way as if recording started from left menu
        longName = RecordingInfoExt.GetSessionNameDefault()
      };

      RecorderService.SimpleSessionGroup pSessionGroup = new RecorderService.SimpleSessionGroup()
      {
        publicID = Guid.Empty
      };

      this.RecordToSession(pSession, pSessionGroup);
    }

    private void AddSessionGroup_Click(object sender, RoutedEventArgs e)
    {
      Uri modalUri = null;

      //open the "add a folder" modal on the server
      try
      {
        // GetLeftPart(Authority) keeps only the scheme, host and port, so any path on the client
        // URL is dropped.
        string serverName = new Uri(App.Instance.LoginManager.CourseCastClient.Url).GetLeftPart(UriPartial.Authority);
        modalUri = new Uri(serverName + "/talmevel/Pages/Sessions/List.aspx#modalPage=CreateFolder");
        Process.Start(App.Instance.LoginManager.AuthBounceUrl(modalUri.AbsoluteUri));
      }
      catch
      {
        // The URI may still be null if the failure came before it was built, so an empty string is
        // logged then.
        Logger.Log(EventDefinition.Recorder_OpenCreateFolderModalFailed, modalUri != null ? modalUri.AbsoluteUri : string.Empty);
      }
    }
  }
}
