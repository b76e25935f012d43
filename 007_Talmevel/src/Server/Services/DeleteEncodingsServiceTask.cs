/*
 * Declares an empty, serializable service task for deleting encodings; its attribute pairs it with
 * a sub-state enum, a string prefix and two identifiers.
 */
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Server.Services
{
    [ServiceTaskResourceMapping(typeof(DeleteEncodingsTaskSubState), "DeleteEncodings_SubState_", new string[] { "7974E568-E758-4D17-AEC6-10E3ED24512D", "71EEAF80-F418-403C-944A-037FAA61BBCC" })]
    [DataContract]
    public class DeleteEncodingsServiceTask : ServiceTask
    {
    }
}
