using System;
using System.Linq;
using System.Text;

namespace Talmevel.WebRtc.Janus.Api.Messages
{
    /// <summary>An instance of a certain type of message sent from / received by a Janus Gateway.
    /// The class corresponds to the message type
    /// <see href="https://janus.conf.meetecho.com/docs/rest.html">documented here</see>.</summary>
    public class ErrorMessage : MessageBase
    {
        /// <summary>Type of the API call. Set to a value from
        /// <see cref="MessageType"/>.</summary>
        public override MessageType Janus { get; } = MessageType.Error;

        /// <summary>Additional information on an error; refer to the specific type of message
        /// for more information.</summary>
        public InnerErrorMessage Error;

        /// <summary>Convert the current instance to a human-readable diagnostic string.</summary>
        /// <returns>A human-readable diagnostic string.</returns>
        public override string ToString()
        {
            // With a null Error object a fixed generic text is returned, so ToString never throws
            // for a bare error.
            if (this.Error == null)
            {
                return "Janus server error, not otherwise specified.";
            }
            else
            {
                return this.Error.ToString();
            }
        }

        /// <summary>
        /// see <see href="https://janus.conf.meetecho.com/docs/rest.html">here</see>.
        /// </summary>
        public class InnerErrorMessage
        {
            /// <summary>An error code.</summary>
            /// <remarks>
            /// <para>Error codes that may be included in the <code>error</code> object include
            /// (refer to <see
            /// href="https://github.com/meetecho/janus-gateway/blob/master/apierror.c">$janus_api_error$</see>
            /// for details):</para>
            ///
            /// <para><code>Missing</code> or <code>wrong value of an expected element</code></para>
            /// <para><code>An invalid value for an attribute</code></para>
            /// <para>An incorrect request format, e.g.create, on an existing sessionor handle</para>
            /// <para>Server setup/service-related error conditions.</para>
            /// </remarks>
            public int? Code;

            /// <summary>A Janus server's verbose message about the error.</summary>
            public string Reason;

            /// <summary>Convert the current instance to a human-readable diagnostic string.</summary>
            /// <returns>A human-readable diagnostic string.</returns>
            public override string ToString()
            {
                var sb = new StringBuilder("Janus server error ");
                // Code is nullable so that a reply without a code can be told apart from a code of
                // 0.
                sb.Append(!this.Code.HasValue ? "(without error code)" : this.Code.Value.ToString());
                sb.Append(": ");
                // A missing reason is replaced by fixed text, so the output is always a complete
                // sentence.
                sb.Append(this.Reason == null ? "No reason was given." : this.Reason);
                return sb.ToString();
            }
        }
    }
}
