/*
 * Holds optional player embed settings, serialized to JSON under the lowercase names in the
 * JsonProperty attributes. Several of those names differ from the property names, such as ShowLogo
 * as showbrand and ShowBreakout as offerviewer.
 */
using Newtonsoft.Json;

namespace Talmevel.Shared {
	public class EmbedOptions
	{
		[JsonProperty(PropertyName = "autoplay")]
		public bool? Autoplay { get; set; }

		[JsonProperty(PropertyName = "offerviewer")]
		public bool? ShowBreakout { get; set; }

		[JsonProperty(PropertyName = "showtitle")]
		public bool? ShowTitle { get; set; }

		[JsonProperty(PropertyName = "showbrand")]
		public bool? ShowLogo { get; set; }

		[JsonProperty(PropertyName = "captions")]
		public bool? ShowCaptions { get; set; }

		[JsonProperty(PropertyName = "start")]
		public int? StartTime { get; set; }

		[JsonProperty(PropertyName = "interactivity")]
		public string Interactivity { get; set; }

		[JsonProperty(PropertyName = "width")]
		public int? Width { get; set; }

		[JsonProperty(PropertyName = "height")]
		public int? Height { get; set; }

		/// <summary>
		/// Width and Height are not parameters here and stay null.
		/// </summary>
		public EmbedOptions(
			bool? autoplay,
			bool? showBreakout,
			bool? showTitle,
			bool? showLogo,
			bool? showCaptions,
			int? startTime,
			string interactivity
			)
		{
			Autoplay = autoplay;
			ShowBreakout = showBreakout;
			ShowTitle = showTitle;
			ShowLogo = showLogo;
			StartTime = startTime;
			ShowCaptions = showCaptions;
			Interactivity = interactivity;
		}

		/// <summary>
		/// ShowCaptions is not assigned here but, being nullable, it starts as null like the rest.
		/// </summary>
		public EmbedOptions()
		{
			Autoplay = null;
			ShowBreakout = null;
			ShowTitle = null;
			ShowLogo = null;
			StartTime = null;
			Interactivity = null;
			Width = null;
			Height = null;
		}
	}
}
