using System;
using System.Linq;
using System.IO;
using System.Configuration.Install;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Include this line at the top of custom installer actions for any Talmevel debugging:
    /// base.LogMessage("Entering " + this.GetType() + ".Install");
    /// </summary>
    public class TalmevelLoggingInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// The suffix is chosen once per process, so all installer classes in one run share it. For
        /// example, a suffix of "_1a2b3c.log" gives MyInstaller_1a2b3c.log in the temp folder.
        /// </summary>
        protected static readonly string s_logFilePostPend;

        static TalmevelLoggingInstaller()
        {
            var random = new Random();
            s_logFilePostPend = "_" + random.Next().ToString("x") + ".log";
        }

        public void LogMessage(string message)
        {
            try
            {
                // GetType().Name never contains a dot, so the split and Last return the name
                // unchanged.
                string logName = this.GetType().Name.Split(".".ToCharArray()).Last();
                File.AppendAllText(Path.Combine(Path.GetTempPath(), logName + s_logFilePostPend),
                    DateTime.Now + " | " + message + Environment.NewLine);
            }
            catch (Exception)
            {
                // don't want to throw until we make sure it doesn't crash the MSI
            }
        }

        public void LogParameters()
        {
            LogMessage("Parameters:");
            // Keys are re-read as strings to index the parameter dictionary. Values are written in
            // plain text, including any secret parameters.
            foreach (object key in Context.Parameters.Keys)
            {
                LogMessage(key + ": " + Context.Parameters[key.ToString()]);
            }
        }
    }
}
