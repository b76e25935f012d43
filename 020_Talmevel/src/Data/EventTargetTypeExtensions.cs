namespace Talmevel.Data
{
    public static class EventTargetTypeExtensions
    {
        /// <summary>
        /// True for the target types whose events carry a picture of the content (slides and thumbnails).
        /// </summary>
        public static bool ProvidesThumbnails(this EventTargetType eventTargetType)
        {
            switch (eventTargetType)
            {
                case EventTargetType.PowerPoint:
                case EventTargetType.Slide:
                case EventTargetType.SlideImage:
                case EventTargetType.VideoThumbnail:
                case EventTargetType.DeliveryThumbnail:
                case EventTargetType.Thumbnail:
                    return true;
                default:
                    return false;
            }
        }
    }
}
