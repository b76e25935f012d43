/*
 * Pairs a video size with how long it is shown and derives output canvas sizes from lists of these
 * pairs. The static Measure methods reduce a list to ranges of aspect ratio, width, height and
 * pixel count, skipping entries with no VideoSize. The two canvas calculators combine those ranges
 * with a suggested size or with pixel limits. MedianAspectRatio weights each ratio by its
 * duration, and Simplify merges entries that the pixel-count comparer treats as equal, summing
 * their durations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Composition.Comparison;
using Talmevel.Numerics.Int2;
using FloatRange = Talmevel.Numerics.Float1.Range;
using IntRange = Talmevel.Numerics.Int1.Range;
using LongRange = Talmevel.Numerics.Long1.Range;


namespace Talmevel.Media.Composition.Analysis
{
	public class VideoSizeAndDuration
	{
		public VideoSize VideoSize;
		public TimeSpan Duration;

		public VideoSizeAndDuration()
		{
		}

		public VideoSizeAndDuration(VideoSize videoSize,
									TimeSpan duration)
		{
			Duration = duration;
			VideoSize = videoSize;
		}

		/// <summary>
		/// Chooses a podcast canvas. With no viewables the suggestion is copied. With one viewable
		/// its own size is used, capped to the suggested area when a suggestion exists. With
		/// several, the suggestion is reshaped toward the viewables' aspect-ratio range; that
		/// branch clones suggestedCanvasSize directly, so it needs a non-null suggestion.
		/// </summary>
		public static Size CalculatePodcastCanvasSize(Size suggestedCanvasSize, IList<VideoSizeAndDuration> bigViewables)
		{
			Size ret = null;

			// no big viewables
			if (bigViewables == null || bigViewables.Count == 0)
			{
				ret = suggestedCanvasSize != null ? suggestedCanvasSize.Clone() : null;
			}
			// one big viewable
			else if(bigViewables.Count == 1)
			{
				VideoSize vs = bigViewables[0].VideoSize;
				if (vs == null)
				{
					ret = suggestedCanvasSize != null ? suggestedCanvasSize.Clone() : null;
				}
				else if(suggestedCanvasSize == null)
				{
					ret = vs.ToNumericSize();
				}
				else
				{
					// measure bitmap (not actual video canvas size)
					ret = vs.ToNumericSize().EnforceMaximumArea(suggestedCanvasSize.Area());
				}
			}
			// standard podcast canvas size calculation
			else
			{
				ret = suggestedCanvasSize.Clone();
				float candidateAspectRatio = (float)ret.Width / ret.Height;
				FloatRange aspectRatioRange = VideoSizeAndDuration.MeasureRangeOfAspectRatio(bigViewables);
				LongRange pixelCountRange = VideoSizeAndDuration.MeasureRangeOfPixelCount(bigViewables);

				int compareResult = aspectRatioRange.Compare(candidateAspectRatio, .01f);

				// Any compare result other than -1 or 1 keeps NaN, which skips the reshape and
				// returns the cloned suggestion as it is.
				float aspectRatio = float.NaN;
				if (compareResult == -1)
				{
					// candidate passes to minimum side so use the minimum aspectRatio
					aspectRatio = aspectRatioRange.Min;
				}
				else if(compareResult == 1)
				{
					// candidate passes to maximum side so use the maximum aspectRatio
					aspectRatio = aspectRatioRange.Max;
				}

				if(!float.IsNaN(aspectRatio))
				{
					// The area is capped by the largest viewable's pixel count. Example: a
					// 1000x1000 suggestion (area 1,000,000), target ratio 1.5 and a larger
					// viewable give width 1224.74 and height 816.50. These round to 1225x816 =
					// 999,600 pixels, which stays within the area.
					double area = Math.Min(pixelCountRange.Max, ret.Area());

					double width = Math.Sqrt(area * aspectRatio);
					double height = Math.Sqrt(area / aspectRatio);

					int iHeight = (int)(.5 + height);

					ret = new Size((int)(.5 + width), iHeight);

					// rounding may exceed the suggested area, so truncate instead
					if(ret.Area() > suggestedCanvasSize.Area())
					{
						ret.Height = (int)height;
						ret.Width = (int)width;
					}
				}
			}

			return ret;
		}

		public static Size CalculatePrimaryViewerCanvasSize(IList<VideoSizeAndDuration> viewables, int minPixels, int maxPixels)
		{
            FloatRange aspectRatioRange = VideoSizeAndDuration.MeasureRangeOfAspectRatio(viewables);
			IntRange widthRange = VideoSizeAndDuration.MeasureRangeOfWidth(viewables);
			IntRange heightRange = VideoSizeAndDuration.MeasureRangeOfHeight(viewables);

			double aspectRatio = double.NaN;
            if (Talmevel.Numerics.Float1.Util.CheckEqual(aspectRatioRange.Min, aspectRatioRange.Max, .01f))
			{
                // Ratios within .01 of each other are treated as one, and their midpoint is used.
                aspectRatio = (aspectRatioRange.Min + aspectRatioRange.Max) / 2d;
			}
			// aspect ratios differ: use the duration-weighted median, only landscape ones when both orientations are present
			else
			{
				IEnumerable<VideoSizeAndDuration> applicableViewables = viewables;

                if (aspectRatioRange.Min < 1 && aspectRatioRange.Max > 1)
				{
					// Portrait entries are dropped so mixed orientations resolve to landscape;
					// entries without a VideoSize are skipped.
					applicableViewables = viewables.Where(x => x.VideoSize != null && x.VideoSize.AspectRatio.ToDouble() >= 1);
				}

                aspectRatio = MedianAspectRatio(applicableViewables);
			}

            // The shape is built from the largest width and height seen, then passed through the
            // maximum-area limit and then the minimum-area limit.
            return Size.FromAspectRatio(aspectRatio, widthRange.Max, heightRange.Max).EnforceMaximumArea(maxPixels).EnforceMinimumArea(minPixels);
		}

		public VideoSizeAndDuration Clone()
		{
			return new VideoSizeAndDuration(VideoSize == null ? null : VideoSize.Clone(), Duration);
		}

		/// <summary>
		/// A null list returns null; otherwise each item is rebuilt through Clone(), which also
		/// clones its VideoSize.
		/// </summary>
		public static List<VideoSizeAndDuration> Clone(IEnumerable<VideoSizeAndDuration> list)
		{
			List<VideoSizeAndDuration> ret = null;
			if(list != null)
			{
				ret = new List<VideoSizeAndDuration>();
				foreach(VideoSizeAndDuration item in list)
				{
					ret.Add(item.Clone());
				}
			}
			return ret;
		}


		public static FloatRange MeasureRangeOfAspectRatio(IEnumerable<VideoSizeAndDuration> entries)
		{
			FloatRange ret = new FloatRange();

			foreach (VideoSizeAndDuration item in entries)
			{
				// Ratio is width over height as a float; for example, 1920x1080 gives about 1.778.
				if(item.VideoSize != null)
					ret.Include((float)item.VideoSize.Width / item.VideoSize.Height);
			}
			return ret;
		}

		public static IntRange MeasureRangeOfHeight(IEnumerable<VideoSizeAndDuration> entries)
		{
			IntRange ret = new IntRange();

            foreach (VideoSizeAndDuration item in entries)
            {
                if (item.VideoSize != null)
                    ret.Include(item.VideoSize.Height);
            }
			return ret;
		}

        public static LongRange MeasureRangeOfPixelCount(IEnumerable<VideoSizeAndDuration> entries)
		{
			LongRange ret = new LongRange();

			foreach (VideoSizeAndDuration item in entries)
			{
				if(item.VideoSize != null)
					ret.Include(item.VideoSize.Product());
			}
			return ret;
		}

        public static IntRange MeasureRangeOfWidth(IEnumerable<VideoSizeAndDuration> entries)
		{
			IntRange ret = new IntRange();

			foreach (VideoSizeAndDuration item in entries)
            {
				if(item.VideoSize != null)
					ret.Include(item.VideoSize.Width);
            }
			return ret;
		}

		/// <summary>
		/// Sorts by ratio and returns the first ratio at which the running duration in ticks
		/// reaches half the total. Example: 1.33 for 10 minutes and 1.78 for 30 minutes give a half
		/// of 20; 1.33 reaches only 10, so 1.78 is returned. An empty list returns NaN.
		/// </summary>
		public static double MedianAspectRatio(IEnumerable<VideoSizeAndDuration> list)
		{
			double ret = double.NaN;

			List<Tuple<double, long>> aspectRatioDurations = list.Where(vsd => vsd.VideoSize != null).Select(vsd => new Tuple<double, long>(vsd.VideoSize.AspectRatio.ToDouble(), vsd.Duration.Ticks)).ToList();
			aspectRatioDurations.Sort((a, b) => a.Item1.CompareTo(b.Item1));

			long totalDuration = aspectRatioDurations.Sum(x => x.Item2);
			totalDuration = totalDuration / 2;
			long currentDuration = 0;
            
			foreach(Tuple<double, long> item in aspectRatioDurations)
			{
				currentDuration += item.Item2;
				if(currentDuration >= totalDuration)
				{
					// The cast to float reduces precision before the value is widened back to
					// double.
					ret = (float)item.Item1;
					break;
				}
			}
			return ret;
		}

		public static List<VideoSizeAndDuration> Simplify(List<VideoSizeAndDuration> input)
		{
            List<VideoSizeAndDuration> ret = Clone(input);
			SimplifyInPlace(ret);
			return ret;
		}

		/// <summary>
		/// Sorts with the pixel-count comparer, then folds each run of entries equal to the run's
		/// first entry into that entry by adding their durations, and removes the rest. For
		/// example, 640x480 for 5s, 640x480 for 3s and 1280x720 for 2s become 640x480 for 8s and
		/// 1280x720 for 2s. The list's own items are modified, which is why Simplify clones first.
		/// </summary>
		public static void SimplifyInPlace(List<VideoSizeAndDuration> list)
		{
			IComparer<VideoSizeAndDuration> comparer = PixelCountComparer.Instance;
            list.Sort(comparer);
			for(int i = 0; i < list.Count; i++)
			{
				VideoSizeAndDuration first = list[i];

                int j = i;
				while(++j < list.Count)
				{
					VideoSizeAndDuration next = list[j];
					if(comparer.Compare(first, next) != 0)
						break;
					first.Duration += next.Duration;
				}
				// Removes the j - i - 1 merged entries after i; when nothing matched, j is i + 1
				// and nothing is removed.
				list.RemoveRange(i + 1, j - i - 1);
			}
		}
	}
}
