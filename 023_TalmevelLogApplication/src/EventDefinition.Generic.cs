/*
 * Typed event definitions for one to eleven message arguments. Each class holds a composite format
 * string with an id, severity and category, and turns a call's arguments into text with
 * string.Format. That text then feeds either a Serilog LogEvent, through the base's
 * ToLogEvent(string, Exception) overload, or a new exception that carries it as its message. The
 * type parameters fix how many arguments a caller must pass, but the constructors store the format
 * string without checking its placeholders, so a mismatch only shows up when formatting runs.
 * Classes with up to six parameters derive from EventDefinitionBase and also build exceptions;
 * those with seven to eleven derive from EventDefinition and offer formatting and log events only.
 */
using System;

using Serilog.Events;

namespace Talmevel.Log.Application
{
    /// <see cref="EventDefinitionBase" />
    public class EventDefinition<TItem1> : EventDefinitionBase
    {
        /// <summary>
        /// Internal, so definitions can only be created from inside this assembly; this overload
        /// files the event under Category.Default.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

        /// <summary>
        /// Stores the caller's category, such as Category.Metric, instead of the default.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Message is a composite format string whose only valid placeholder here is {0}: for "Job
        /// {0} started" and item1 = 7 this returns "Job 7 started". A null item1 renders as empty
        /// text, a placeholder such as {1} throws FormatException, and a null Message throws
        /// ArgumentNullException.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1 )
        {
            return string.Format( Message, item1 );
        }

        public LogEvent ToLogEvent( TItem1 item1, System.Exception ex = null )
        {
            // The text is formatted before the base sees it, and the base wraps it in a single
            // text token, so braces inside item1's value are not read as template holes; ex may
            // stay null when there is no exception to attach.
            return ToLogEvent( GetFormattedMessage( item1 ), ex );
        }

        /// <summary>
        /// Builds the exception but does not throw it, leaving that to the caller; its message
        /// matches the log text for the same argument, while Id, severity and category are not
        /// attached.
        /// </summary>
        public System.Exception ToException( TItem1 item1 )
        {
            return new Exception( GetFormattedMessage( item1 ) );
        }

        /// <summary>
        /// Chains innerException so the original error and its stack trace stay reachable through
        /// InnerException.
        /// </summary>
        public System.Exception ToException( TItem1 item1, System.Exception innerException )
        {
            return new Exception( GetFormattedMessage( item1 ), innerException );
        }
    }

    /// <see cref="EventDefinition{T1}" />
    public class EventDefinition<TItem1, TItem2> :EventDefinitionBase
    {
        /// <summary>
        /// As with one argument, this overload defaults the category to Category.Default.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

        internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// {0} and {1} map to item1 and item2 in that order, and each index may appear any number
        /// of times: "Copied {0} of {1} files" with (3, 10) gives "Copied 3 of 10 files".
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2 )
        {
            return string.Format( Message, item1, item2 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, System.Exception ex = null )
        {
            // The values end up only inside the finished text, not as separate structured
            // properties; EventId is the sole property the base adds.
            return ToLogEvent( GetFormattedMessage( item1, item2 ), ex );
        }

        /// <summary>
        /// The message is the same text that ToLogEvent would log for these two values.
        /// </summary>
        public System.Exception ToException( TItem1 item1, TItem2 item2 )
        {
            return new Exception( GetFormattedMessage( item1, item2 ) );
        }

        /// <summary>
        /// Keeps innerException attached as the cause.
        /// </summary>
        public System.Exception ToException( TItem1 item1, TItem2 item2, System.Exception innerException )
        {
            return new Exception( GetFormattedMessage( item1, item2 ), innerException );
        }
    }

    /// <see cref="EventDefinition{T1}" />
    public class EventDefinition<TItem1, TItem2, TItem3>  :EventDefinitionBase
    {
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

        internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Valid placeholders run from {0} to {2}; any higher index throws FormatException when
        /// this runs.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3 )
        {
            return string.Format( Message, item1, item2, item3 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3, System.Exception ex = null )
        {
            // Formatting happens first, so a bad placeholder fails here before any LogEvent is
            // created.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3 ), ex );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3 )
        {
            // Returns an exception and leaves throwing it to the caller.
            return new Exception( GetFormattedMessage( item1, item2, item3 ) );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3,
                                              System.Exception innerException )
        {
            // Chains innerException beneath the formatted message.
            return new Exception( GetFormattedMessage( item1, item2, item3 ), innerException );
        }
    }

    /// <see cref="EventDefinition{T1}" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4> :EventDefinitionBase
    {
        /// <summary>
        /// Category defaults to Category.Default here.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

           internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Valid placeholders run from {0} to {3}; from four values on, string.Format receives them
        /// as an object array built on each call, and value-type items are boxed into it.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4 )
        {
            return string.Format( Message, item1, item2, item3, item4 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4,
                                    System.Exception ex = null )
        {
            // The optional ex must come last, after all four items.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3, item4 ), ex );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4 )
        {
            // Same text as the log event for these four values.
            return new Exception( GetFormattedMessage( item1, item2, item3, item4 ) );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4,
                                              System.Exception innerException )
        {
            // Chains innerException beneath the formatted message.
            return new Exception( GetFormattedMessage( item1, item2, item3, item4 ), innerException );
        }
    }

    /// <see cref="EventDefinition{T1}" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5> :EventDefinitionBase
    {
        /// <summary>
        /// Category defaults to Category.Default here.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

        internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}
        /// <summary>
        /// Valid placeholders run from {0} to {4}: "{0}/{1}/{2} {3}:{4}" with (1, 2, 3, 4, 5) gives
        /// "1/2/3 4:5".
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5 )
        {
            return string.Format( Message, item1, item2, item3, item4, item5 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                    System.Exception ex = null )
        {
            // Formats the five values, then builds the event from the finished text.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3, item4, item5 ), ex );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5 )
        {
            // Returns the exception unthrown.
            return new Exception( GetFormattedMessage( item1, item2, item3, item4, item5 ) );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                              System.Exception innerException )
        {
            // Chains innerException beneath the formatted message.
            return new Exception( GetFormattedMessage( item1, item2, item3, item4, item5 ), innerException );
        }
    }

    /// <see cref="EventDefinition{T1}" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> : EventDefinitionBase
    {
        /// <summary>
        /// Category defaults to Category.Default here.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

         internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}
        
        /// <summary>
        /// Valid placeholders run from {0} to {5}.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6 )
        {
            return string.Format( Message, item1, item2, item3, item4, item5, item6 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3,
                                    TItem4 item4, TItem5 item5, TItem6 item6,
                                    System.Exception ex = null )
        {
            // Formats the six values, then builds the event from the finished text.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3, item4, item5, item6 ), ex );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                              TItem6 item6 )
        {
            // Six arguments is the largest count in this file that can also build exceptions.
            return new Exception( GetFormattedMessage( item1, item2, item3, item4, item5, item6 ) );
        }

        public System.Exception ToException( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                              TItem6 item6, System.Exception innerException )
        {
            // Chains innerException beneath the formatted message.
            return new Exception( GetFormattedMessage( item1, item2, item3, item4, item5, item6 ), innerException );
        }
    }

    /// <see cref="EventDefinitionBase" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7> : EventDefinition
    {
        /// <summary>
        /// This class and the larger ones derive from EventDefinition, which must supply the
        /// four-parameter base constructor, Message and the string ToLogEvent overload used below.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

         /// <summary>
         /// Stores the caller's category instead of the default.
         /// </summary>
         internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Valid placeholders run from {0} to {6}.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                           TItem6 item6, TItem7 item7 )
        {
            return string.Format( Message, item1, item2, item3, item4, item5, item6, item7 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3,
                                    TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7,
                                    System.Exception ex = null )
        {
            // Calls the base's string overload with the finished text; there is no exception
            // builder at this size.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3, item4, item5, item6, item7 ), ex );
        }
    }

    /// <see cref="EventDefinitionBase" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8> : EventDefinition
    {
        /// <summary>
        /// Category defaults to Category.Default here.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

         internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Valid placeholders run from {0} to {7}.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                           TItem6 item6, TItem7 item7, TItem8 item8 )
        {
            return string.Format( Message, item1, item2, item3, item4, item5, item6, item7, item8 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                    TItem6 item6, TItem7 item7, TItem8 item8, System.Exception ex = null )
        {
            // Formats the eight values, then builds the event from the finished text.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3, item4, item5, item6, item7, item8 ), ex );
        }
    }

    /// <see cref="EventDefinitionBase" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9> : EventDefinition
    {
        /// <summary>
        /// Category defaults to Category.Default here.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

         internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Valid placeholders run from {0} to {8}.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                           TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9 )
        {
            return string.Format( Message, item1, item2, item3, item4, item5, item6, item7, item8, item9 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                    TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9,
                                    System.Exception ex = null )
        {
            // Formats the nine values, then builds the event from the finished text.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3, item4, item5, item6, item7, item8, item9 ),
                               ex );
        }
    }

    /// <see cref="EventDefinitionBase" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>
        :EventDefinition
    {
        /// <summary>
        /// Category defaults to Category.Default here.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

         internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Valid placeholders run from {0} to {9}.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                           TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10 )
        {
            return string.Format( Message, item1, item2, item3, item4, item5, item6, item7, item8, item9, item10 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5,
                                    TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10,
                                    System.Exception ex = null )
        {
            // Formats the ten values, then builds the event from the finished text.
            return ToLogEvent( GetFormattedMessage( item1, item2, item3, item4, item5, item6, item7, item8, item9,
                                                    item10 ), ex );
        }
    }

    /// <see cref="EventDefinitionBase" />
    public class EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TITem11>
        :EventDefinition
    {
        /// <summary>
        /// Category defaults to Category.Default here.
        /// </summary>
        internal EventDefinition( int id, string message, Severity sev )
            : base( id, message, sev, Category.Default ) {}

         internal EventDefinition( int id, string message, Severity sev, Category category )
            : base( id, message, sev, category ) {}

        /// <summary>
        /// Valid placeholders run from {0} to {10}, the highest index any class in this file passes
        /// a value for.
        /// </summary>
        public string GetFormattedMessage( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4,
                                           TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8,
                                           TItem9 item9, TItem10 item10, TITem11 item11 )
        {
            return string.Format( Message, item1, item2, item3, item4, item5, item6, item7, item8, item9, item10,
                                  item11 );
        }

        public LogEvent ToLogEvent( TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6,
                                    TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TITem11 item11,
                                    System.Exception ex = null )
        {
            // Formats the eleven values, then builds the event from the finished text.
            return ToLogEvent(
                GetFormattedMessage( item1, item2, item3, item4, item5, item6, item7, item8, item9, item10, item11 ),
                ex );
        }
    }
}
