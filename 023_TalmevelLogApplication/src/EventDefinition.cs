/*
 * Builds exceptions or Serilog log events from an event definition's message template. The
 * constructors hand id, message, severity and category to the base class, and the shorter one uses
 * Category.Default.
 */
using System;
using Serilog.Events;

namespace Talmevel.Log.Application
{
    public partial class EventDefinition : EventDefinitionBase
    {
        protected EventDefinition(int id, string message, Severity sev) : base(id, message, sev, Category.Default)
        {
        }

        protected EventDefinition(int id, string message, Severity sev, Category category) : base(id, message, sev, category)
        {
        }

        public Exception ToException(params object[] args)
        {
            // The message template is filled in with args, so a template of "{0} failed" with the
            // argument "Load" gives "Load failed". A placeholder index with no matching argument
            // makes string.Format throw a FormatException.
            return new Exception(string.Format(Message, args));
        }

        public Exception ToException(Exception innerException, params object[] args)
        {
            return new Exception(string.Format(Message, args), innerException);
        }

        public LogEvent ToLogEvent(Exception ex = null)
        {
            // Passes the optional exception, which may be null, on to the base class's ToLogEvent.
            return base.ToLogEvent(ex);
        }
    }
}
