/*
 * Declares an empty, serializable lower-bitrate purge task; its attribute pairs it with a
 * sub-state enum, a string prefix and one identifier.
 */
using System.Runtime.Serialization;
using Talmevel.Shared.Enums;

namespace Talmevel.Server.Services
{
    [ServiceTaskResourceMapping(typeof (LowerBitratePurgeSubState), "LowerBitratePurge_SubState_", new string[] {"77A0FC38-8220-4EA7-8058-C1F93B6A9B4F"})]
    [DataContract]
    public class LowerBitratePurgeServiceTask : ServiceTask
    {
    
    }
}
