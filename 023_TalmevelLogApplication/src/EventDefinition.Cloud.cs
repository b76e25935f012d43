/*
 * Declares the log events of the cloud helpers. Each static field pairs a numeric id, a message
 * template and a severity, and its type arguments give the values a log call supplies for the
 * template's placeholders, in order. Ids starting with 19 belong to the compute environment
 * helpers and those starting with 10 to the AWS helpers, as the class summary sets out.
 */
using System.Net;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the cloud helpers and compute environment (019) and the AWS helpers (010).
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition<string> AWS_InstanceMetdata_RetrievalError =
            new EventDefinition<string>(19001, "Could not read instance metadata from {0}.", Severity.Warning);

        /// <summary>
        /// Logged as an Error even though the message says the process carries on with its deployed
        /// settings; {0} is the instance it runs as.
        /// </summary>
        public static readonly EventDefinition<string> ComputeEnvironment_CloudComputeEnvironment_Unavailable =
            new EventDefinition<string>(19002, "The cloud compute environment is unavailable; running with deployed settings as instance {0}.", Severity.Error);

        public static readonly EventDefinition AwsKms_GenerateNewKey_Exception =
            new EventDefinition(19003, "KMS could not generate a new data key.", Severity.Error);

        public static readonly EventDefinition AwsKms_DecryptKey_Exception =
            new EventDefinition(19004, "KMS could not decrypt a data key.", Severity.Error);

        public static readonly EventDefinition<string, string> DynamoDbClient_UnknownEnvironmentPrefix =
            new EventDefinition<string, string>(19005, "Environment '{0}' has no known DynamoDB table prefix; using '{1}'.", Severity.Warning);

        /// <summary>
        /// The bool fills {1}: true when the client was to be created without credentials.
        /// </summary>
        public static readonly EventDefinition<string, bool> DynamoDbClient_CreateClient_Error =
            new EventDefinition<string, bool>(19006, "Could not create a DynamoDB client for region '{0}' (no credentials given: {1}).", Severity.Error);

        public static readonly EventDefinition<string> EcsClientFactory_Create_Failed =
            new EventDefinition<string>(19007, "Could not create an ECS client (credentials: {0}).", Severity.Error);

        public static readonly EventDefinition<string> Ec2ClientFactory_Create_Failed =
            new EventDefinition<string>(19008, "Could not create an EC2 client (credentials: {0}).", Severity.Error);

        public static readonly EventDefinition Recorder_FailedToGetSecurityCredential =
            new EventDefinition(10001, "Could not get the security credential of this instance's IAM role.", Severity.Warning);

        /// <summary>
        /// {2} takes an HttpStatusCode, so the status appears beside the free-text detail in {3}.
        /// </summary>
        public static readonly EventDefinition<string, string, HttpStatusCode, string> AWS_ScaleInInstance_Error =
            new EventDefinition<string, string, HttpStatusCode, string>(10002, "Could not scale in instance {0} in region {1}: {2} {3}", Severity.Error);
    }
}
