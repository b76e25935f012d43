/*
 * Holds the domain, code and message of a GStreamer GError, and formats them as the domain, the
 * code in brackets, then the message.
 */
using System.Text;

namespace Talmevel.Media.Composition.Discovery
{
    /// <summary>
    /// Essentially a simple struct representation of a GStreamer GError.
    /// </summary>
    public class GError
    {
        public string Domain;

        public int Code;

        public string Message;

        public GError( string domain, int code, string message )
        {
            Domain = domain;
            Code = code;
            Message = message;
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append( Domain );
            stringBuilder.Append( '[' );
            stringBuilder.Append( Code );
            stringBuilder.Append( ']' );
            // Appending a null string adds nothing, so the space appears only when there is a
            // message. For example, "core", 3 and "x" give "core[3] x", and a null message gives
            // "core[3]".
            stringBuilder.Append( Message != null ? " " : null );
            stringBuilder.Append( Message );

            return stringBuilder.ToString();
        }
    }
}
