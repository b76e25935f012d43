/*
 * Builds exceptions from event definitions by filling the stored message template with caller
 * arguments; both constructors forward to the base type, the shorter one using the default
 * category.
 */
using System;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Class extending the base EventDefinition object. Adds a couple convienence functions
    /// for exceptions and logging. 
    /// </summary>
    public partial class EventDefinition : EventDefinitionBase
    {
        protected EventDefinition(int id, string message, Severity sev)
            : base(id, message, sev, Talmevel.LoggerLib.Category.Default)
        {
        }

        protected EventDefinition(int id, string message, Severity sev, Category category)
            : base(id, message, sev, category)
        {
        }

        public Exception ToException(params object[] args)
        {
            // string.Format throws FormatException if the template references more arguments than
            // supplied, e.g. "{1}" with one argument.
            return new Exception(string.Format(Message, args));
        }

        public Exception ToException(Exception innerException, params object[] args)
        {
            // The caught exception is kept as InnerException, preserving its stack trace.
            return new Exception(string.Format(Message, args), innerException);
        }
    }
}
