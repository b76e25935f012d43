/*
 * Composition layouts, from none and audio-only through several podcast arrangements to a primary
 * viewer.
 */
namespace Talmevel.Media.Composition.Misc
{
	public enum CompositionLayoutType
	{
		None               = 0,
		AudioOnlyPodcast   = 1,
		PrimaryPodcast     = 2,
		SecondaryOnlyPodcast=3,
		PictureInPicturePodcast=4,
		SideBySidePodcast  = 5,
		TiledPodcast       = 6,
		PrimaryViewer      = 7,
	}
}
