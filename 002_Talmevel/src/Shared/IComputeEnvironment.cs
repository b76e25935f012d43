/*
 * Exposes one read-only InstanceMetadata property for implementations to supply.
 */
namespace Talmevel.Shared {
    public interface IComputeEnvironment {
        InstanceMetadata InstanceMetadata { get; }
    }
}
