using Amazon.Runtime;

namespace Talmevel.Storage
{
    /// <summary>
    /// Factory to create a data warehouse
    /// </summary>
    public class DataWarehouseFactory
    {
        /// <summary>
        /// Create an instance of the data warehouse.
        /// </summary>
        /// <remarks>Uses machine configuration to determine which type to instantiate</remarks>
        public static IDataWarehouse CreateInstance()
        {
            // When the service is not hosted this returns null, so callers must check before
            // archiving. Hosted instances use the machine's instance profile credentials.
            if (Talmevel.Shared.Settings.Default.IsTalmevelHosted)
            {
                return new S3DataWarehouse(new InstanceProfileAWSCredentials(), Talmevel.Storage.Properties.Settings.Default.DataWarehouseS3BucketName, Talmevel.Storage.Properties.Settings.Default.DataWarehouseS3KeyPrefix);
            }
            return null;
        }
    }
}
