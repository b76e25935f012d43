/*
 * Serializable kinds of packaged media, with Unknown as zero.
 */
namespace Talmevel.Media.Composition.Discovery
{
	[System.Serializable]
	public enum PackagedMediaInfoType
	{
		Unknown = 0,
		Audio = 1,
		Container = 2,
		Image = 3,
		Subtitle = 4,
		Video = 5,
	}
}
