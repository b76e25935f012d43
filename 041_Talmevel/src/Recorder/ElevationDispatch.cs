namespace Talmevel.Recorder
{
    using System;
    using System.ServiceModel;

    using Talmevel.Shared;

    /// <summary>
    /// The results from the recorder elevated process initialization.
    /// </summary>
    public enum StartupCheckResult
    {
        /// <summary>
        /// The recorder initialization was successful.
        /// </summary>
        Good = 0,

        /// <summary>
        /// The initialization encountered an old AMD driver such as this https://sourceforge.net/p/avbin/support-requests/3/ and it's on an unsupported file path.
        /// </summary>
        OldAMDDisplayDriverFound,

        /// <summary>
        /// Some unspecified error occurred.
        /// </summary>
        UnspecifiedError,
    }

    /// <summary>
    /// Admin behavior for specific settings.  
    /// </summary>
    [Serializable]
    public enum AdminPresetLock
    {
        /// <summary>
        /// Admin preset has not been set.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Value is preferred.
        /// </summary>
        Preferred,

        /// <summary>
        /// Value is locked to this value.
        /// </summary>
        Locked
    }

    /// <summary>
    /// This interface defines the service contract between the UI and elevated process side.
    /// All requests issued from the client to the server initiate a WCF request
    /// to a service on the server. What is happening under the covers at that point is the
    /// client serializes all of the parameters for that service's method call into an XML
    /// payload which gets and sent across the wire to the server side.
    /// </summary>
    [ServiceContract()]
    public interface IElevationDispatch
    {
        /// <summary>
        /// Gets the task for the elevated recorder to do if this is not the first time executed.
        /// </summary>
        /// <returns>Returns the settings.</returns>
        [OperationContract()]
        RecorderSystemSettings GetTask();
    }
}
