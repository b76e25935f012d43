namespace Microsoft.Office.Core
{
#pragma warning disable

    using System.Runtime.InteropServices;

    /// <summary>
    /// SupBy=CommandBarButton,CommandBarComboBox,CommandBarControl,CommandBarControls,CommandBarPopup,FileDialog,FileDialogFilter,FileDialogFilters,FileDialogSelectedItems,LanguageSetting,MetaProperties,SmartTag,SmartTagAction,SmartTagActions,SmartTagRecognizer,SmartTagRecognizers
    /// ReqWin=WIN32,WIN16
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState
    {
        /// <summary>
        /// True
        /// </summary>
        msoTrue = -1,
        /// <summary>
        /// False
        /// </summary>
        msoFalse = 0,
        /// <summary>
        /// Not supported
        /// </summary>
        msoCTrue = 1,
        /// <summary>
        /// Toggle
        /// </summary>
		msoTriStateToggle = -3,
		/// <summary>
		/// Mixed true and false
		/// </summary>
		msoTriStateMixed = -2,
    }

#pragma warning restore
}
