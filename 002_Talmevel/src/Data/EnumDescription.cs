namespace Talmevel.Data
{
    /// <summary>
    /// The explicit numbers are fixed values, so reordering members does not change what each one
    /// means.
    /// </summary>
    public enum EncoderState { WaitingForData = 0, Encoding = 1, Transferring = 2, EncodingFailure = 3, Complete = 4, PermanentFailure = 5 }
    /// <summary>
    /// Members after Inactive take consecutive values from 0, so inserting or reordering members
    /// changes their numbers.
    /// </summary>
    public enum ContractSiteStatus { Inactive = 0, Invited, InviteExpired, Pending, Active, Expired }
    /// <summary>
    /// Values count up from Pending = 0; inserting or reordering members renumbers those after it.
    /// </summary>
    public enum ContractStatus { Pending = 0, Invited, Active, Canceled, Expired}
    /// <summary>
    /// Valid options for Flowplayer versions
    /// </summary>
    public enum FlowplayerVersionOptions
    {
        /// <summary>
        /// Use only flowplayer 6 for this embed setting
        /// </summary>
        [Talmevel.Shared.DescriptiveEnum.EnumDescription("Flowplayer 6")]
        Flowplayer6 = 0,
        
        /// <summary>
        /// use flowplayer 7 with the interactive viewer for this embed setting
        /// </summary>
        [Talmevel.Shared.DescriptiveEnum.EnumDescription("Flowplayer 7 in the Interactive Viewer")]
        Flowplayer7InteractiveOnly = 1,

        /// <summary>
        /// use flowplayer 7 with the embed viewer for this embed setting
        /// </summary>
        [Talmevel.Shared.DescriptiveEnum.EnumDescription("Flowplayer 7 in the Embed Viewer")]
        Flowplayer7EmbedOnly = 2,

        /// <summary>
        /// use flowplayer 7 for this embed setting
        /// </summary>
        [Talmevel.Shared.DescriptiveEnum.EnumDescription("Flowplayer 7")]
        Flowplayer7 = 3
    }
    /// <summary>
    /// enum of available transcription providers
    /// </summary>
    public enum TranscriptionProviderCompany
    {
        /// <summary>
        /// No explicit values, so AutomaticSync is 0 and each later member takes the next number;
        /// appending keeps existing numbers.
        /// </summary>
        AutomaticSync, 
        Cielo24, 
        ThreePlayMedia
    }
}
