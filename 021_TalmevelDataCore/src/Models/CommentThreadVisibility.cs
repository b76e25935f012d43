namespace Talmevel.Data.Core.Models
{
    public enum CommentThreadVisibility
    {
        /// <summary>
        /// Visible to all viewers of the delivery.
        /// </summary>
        Public,
        /// <summary>
        /// The default visibility for comments imported from third-party vendors (e.g. Zoom), because they are 
        /// not necessarily intended for a public audience.
        ///  
        /// Private threads are editable.
        /// 
        /// Private comments won't return:
        /// 1) from APIs for delivery with a ListMode=PaidAccess parameter
        /// 2) when the requester is neither a viewer of the delivery, nor its comment thread
        /// </summary>
        Private
    }
}
