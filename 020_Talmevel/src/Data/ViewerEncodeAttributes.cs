namespace Talmevel.Data
{
    /// <summary>
    /// Enumerates the states an encode job can be in, in regard to the associated session
    /// None of these values are valid, and only exist for testing for legacy situations
    /// ExistingVideo, WaitingForData, and Complete will never be rendered on the Hosted Admin List, and
    /// SSF/WMV both existing will likewise not be field.  Hence only SSF and WMV are listed as the "failures"
    /// </summary>
    public enum ViewerEncodeAttributes
    {
        /// <summary>
        /// Obsolete values are kept only so that old stored numbers still parse. Only values 6 to 8
        /// are meant for current use.
        /// </summary>
        [System.Obsolete("Invalid. Only for use with parsing legacy values")]
        WaitingForData = 0,
        [System.Obsolete("Invalid. Only for use with parsing legacy values")]
        Encoding = 1,
        [System.Obsolete("Invalid. Only for use with parsing legacy values")]
        Transferring = 2,
        [System.Obsolete("Invalid. Only for use with parsing legacy values")]
        EncodingFailure = 3,
        [System.Obsolete("Invalid. Only for use with parsing legacy values")]
        Complete = 4,
        [System.Obsolete("Invalid. Only for use with parsing legacy values")]
        PermanentFailure = 5,
        SSFEncodePurged = 6,
        WMVEncodePurged = 7,
        Dehydrated = 8
    }
}
