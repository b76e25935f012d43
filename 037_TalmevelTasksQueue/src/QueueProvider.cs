namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Lists the currently supported task queues.
    /// </summary>
    public enum QueueProvider
    {
        /// <summary>
        /// The default value, meaning no provider was chosen.
        /// </summary>
        Undefined,

        /// <summary>
        /// The error flag makes any use of this member fail to compile, while the member stays to
        /// keep later numeric values unchanged.
        /// </summary>
        [System.Obsolete("MSMQ is fully deprecated and should never be used", true)]
        Deprecated_MSMQ,

        Dummy,
        Sqs,
        RabbitMQ,
        SqsSingle,
    }
}
