using System;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Security.Permissions;
using System.Security.Principal;
using System.Configuration;
using System.Collections.Generic;

using Talmevel.Shared;
using Talmevel.Network;
using Talmevel.Common;
using System.Net.NetworkInformation;

namespace Talmevel.Recorder
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
    public class SettingsDispatcher : SafeDisposable, IElevationDispatch
    {
        #region Class Members

        /// <summary>
        /// Retrieve a WCF Connection URI
        /// </summary>
        public string DispatchURI
        {
            get
            {
                // The host is built with exactly one base address in the constructor, so index 0
                // is always the pipe address of this instance.
                return m_pHost.BaseAddresses[0].ToString();
            }
        }
        #endregion Class Members

        #region Constructor
        /// <summary>
        /// Construct this object by setting up the WCF Host.
        /// </summary>
        public SettingsDispatcher()
        {
            // A fresh GUID in the path gives each dispatcher its own pipe address, so separate
            // instances do not collide on the same name.
            Uri hostUri = new Uri("net.pipe://localhost/" + TalmevelGuid.NewGuid().ToString());
            // Passing this instance makes the host serve this one object to every caller, which
            // matches the single instance context mode on the class.
            m_pHost = new ServiceHost(this, hostUri);
            m_pHost.AddServiceEndpoint(typeof(IElevationDispatch), hostUri.GetWCFBinding(), hostUri);
            m_pHost.Open();
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Copies the given system settings into the object handed out to the caller
        /// </summary>
        /// <param name="pSettings">Settings the caller needs to see</param>
        public void SetTask(Talmevel.Recorder.Properties.SystemSettings pSettings)
        {
            // A new object is built on every call, so a caller that fetched the previous one keeps
            // that copy and entries never accumulate across calls.
            m_pElevationTask = new RecorderSystemSettings();
            foreach (SettingsPropertyValue buffer in pSettings.PropertyValues)
            {
                // Only the serialized string form of each value is copied, so the caller receives
                // text rather than typed values.
                m_pElevationTask.SettingsList.Add(new KeyValuePair<string, string>(buffer.Name, (string)buffer.SerializedValue));
            }
        }

        /// <summary>
        /// Returns the settings object set by SetTask
        /// </summary>
        /// <returns>Shared object of stuff the caller needs to see</returns>
        public RecorderSystemSettings GetTask(  )
        {
            return m_pElevationTask;
        }

        protected override void CleanupDisposableObjects()
        {
            // Closing the host stops serving the pipe, after which the companion process can no
            // longer fetch the settings.
            m_pHost.Close();
        }

        protected override void CleanupUnmanagedResources()
        {
        }
        #endregion Public Methods

        #region Members

        private RecorderSystemSettings m_pElevationTask;
        private ServiceHost m_pHost;

        #endregion Members
    }
}
