using System.Collections.Generic;
using Talmevel.Media.Composition.Data.V1;

namespace Talmevel.Media.Composition.Analysis
{
	/// <summary>
	/// Simple struct to pair a major and minor viewable list.
	/// </summary>
	public class ViewablePair
	{
		public List<Clip> Major;
		public List<Clip> Minor;

		public ViewablePair()
		{
		}
		public ViewablePair(List<Clip> major, List<Clip> minor)
		{
			Major = major;
			Minor = minor;
		}
	}
}
