/*
 * Declares an empty, serializable task for deleting transcription files; its attribute pairs it
 * with a sub-state enum, a string prefix and two identifiers.
 */
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Server.Services
{
    [ServiceTaskResourceMapping(typeof(DeleteTranscriptionFilesTaskSubState), "DeleteTranscriptionFiles_SubState_", new string[] { "433B180A-D3E4-4121-968B-A9850116F16B", "284A89F3-0582-4692-8D79-BE8CDF45559F" })]
    [DataContract]
    public class DeleteTranscriptionFilesServiceTask : ServiceTask
    {
    }
}
