/*
 * Declares the two argumentless caption-import warnings, 39001 for a VSXML timing entry and 39002
 * for a DFXP paragraph, each reported when that item is skipped.
 */
namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the caption parsers (039).
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition TranscriptionService_ImportVSXML_Exception =
            new EventDefinition(39001, "Skipped a VSXML timing entry that could not be read.", Severity.Warning);

        public static readonly EventDefinition TranscriptionService_ImportDFXP_Exception =
            new EventDefinition(39002, "Skipped a DFXP paragraph that could not be read.", Severity.Warning);
    }
}
