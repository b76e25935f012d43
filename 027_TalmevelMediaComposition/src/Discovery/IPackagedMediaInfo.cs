/*
 * Describes one packaged media stream: its caps, id, tags and type, plus a link to the next entry
 * through Next.
 */
using System;

namespace Talmevel.Media.Composition.Discovery
{
	public interface IPackagedMediaInfo
	{
		Caps Caps { get; set; }

		string Id { get; set; }

		IPackagedMediaInfo Next { get; set; }

		PackagedMediaInfoType Type { get; }

		[Obsolete("This is not implemented right now.  Plan is to implement it in the future.  For now this is always null.")]
		Toc Toc { get; set; }

		TagList Tags { get; set; }
	}
}
