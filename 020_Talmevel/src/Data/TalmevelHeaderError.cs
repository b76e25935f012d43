namespace Talmevel.Data
{
    /// <summary>
    /// Enum representing the different error header messages that can get sent from the hosted server to the recorder.
    /// </summary>
    public enum TalmevelHeaderError
    {
        /// <summary>
        /// Values travel in headers to the recorder, so the recorder must read the same numbers;
        /// never renumber them.
        /// </summary>
        OutOfOrderUploadChunk                = 0,
        FileError                            = 1,
        MalformedChecksum                    = 2,
        NoFolderFound                        = 3,
        FailedToAddSession                   = 4,
        DeliveryNotAvailableAtThisTime       = 5
    }
}
