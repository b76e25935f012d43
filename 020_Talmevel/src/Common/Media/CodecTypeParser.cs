/*
 * Maps free-form video codec level and profile strings to enum values through two dictionary
 * lookups. Each Try method lowercases its input, looks it up in a table that is built on first
 * use, and on null, empty or unknown input returns false with Uninitialized. The level table
 * accepts dotted ("3.1"), undotted ("31") and, for whole levels, bare ("3") forms. The profile
 * table accepts both names and numeric strings, and folds many named variants onto Baseline, Main,
 * Extended or High.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Common.Media
{
	public static class CodecTypeParser
	{
		/// <summary>
		/// Each access goes through Lazy.Value, so the dictionary is built once, on the first parse
		/// call, and is then shared by every later call; Lazy's default mode also makes that first
		/// build thread-safe.
		/// </summary>
		private static Dictionary<string, VideoCodecLevel> LevelLookupTable => LazyLevelLookupTable.Value;

		private static Dictionary<string, VideoCodecProfile> ProfileLookupTable => LazyProfileLookupTable.Value;

		/// <summary>
		///   Parses out the video codec level
		/// </summary>
		/// <param name="levelStr">The string containing the video codec level info.</param>
		/// <param name="videoCodecLevel">An out param that sets the corresponding enum value</param>
		/// <returns>true if success, false if invalid argument.</returns>
		public static bool TryParseVideoLevel(string levelStr, out VideoCodecLevel videoCodecLevel)
		{
			// Only lowercases, and a null input stays null through the null-conditional;
			// surrounding whitespace is kept, so " 3.1" finds no key while "1B" becomes "1b" and
			// maps to L1b.
			string levelTrimmed = levelStr?.ToLowerInvariant();

			// The null-or-empty guard comes first so that a null never reaches ContainsKey, which
			// would throw ArgumentNullException.
			if (!string.IsNullOrEmpty(levelTrimmed) && LevelLookupTable.ContainsKey(levelTrimmed))
			{
				videoCodecLevel = LevelLookupTable[levelTrimmed];
				return true;
			}

			// An out parameter must be assigned on every path, so failure reports Uninitialized
			// rather than leaving the value unset.
			videoCodecLevel = VideoCodecLevel.Uninitialized;
			return false;
		}

		/// <summary>
		///   Parses out the video codec profile
		/// </summary>
		/// <param name="profileStr">The string containing the video codec profile info.</param>
		/// <param name="videoCodecProfile">An out param that sets the corresponding enum value</param>
		/// <returns>true if success, false if invalid argument.</returns>
		public static bool TryParseVideoProfile(string profileStr, out VideoCodecProfile videoCodecProfile)
		{
			// Same lowercasing as the level parser: "High 10" becomes "high 10" and yields High,
			// and surrounding spaces still cause a miss.
			string profileTrimmed = profileStr?.ToLowerInvariant();

			if (!string.IsNullOrEmpty(profileTrimmed) && ProfileLookupTable.ContainsKey(profileTrimmed))
			{
				videoCodecProfile = ProfileLookupTable[profileTrimmed];
				return true;
			}   

			videoCodecProfile = VideoCodecProfile.Uninitialized;
			return false;
		}

		/// <summary>
		/// Keys must be lowercase and unique; a duplicate makes Dictionary.Add throw while the
		/// table is built, and Lazy then caches that exception, so every later parse call throws it
		/// too. Each level has a dotted and an undotted key, and whole levels also have a bare
		/// digit and a ".0" form, so "2", "2.0" and "20" all give L2.
		/// </summary>
		private static Lazy<Dictionary<string, VideoCodecLevel>> LazyLevelLookupTable { get; } = new Lazy<Dictionary<string, VideoCodecLevel>>(() => new Dictionary<string, VideoCodecLevel>
		{
			{ "1", VideoCodecLevel.L1 },
			{ "1.0", VideoCodecLevel.L1 },
			{ "10", VideoCodecLevel.L1 },

			{ "1b", VideoCodecLevel.L1b },
			{ "1.0b", VideoCodecLevel.L1b },

			{ "1.1", VideoCodecLevel.L1_1 },
			{ "11", VideoCodecLevel.L1_1 },

			{ "1.2", VideoCodecLevel.L1_2 },
			{ "12", VideoCodecLevel.L1_2 },

			{ "1.3", VideoCodecLevel.L1_3 },
			{ "13", VideoCodecLevel.L1_3 },

			{ "2", VideoCodecLevel.L2 },
			{ "2.0", VideoCodecLevel.L2 },
			{ "20", VideoCodecLevel.L2 },

			{ "2.1", VideoCodecLevel.L2_1 },
			{ "21", VideoCodecLevel.L2_1 },

			{ "2.2", VideoCodecLevel.L2_2 },
			{ "22", VideoCodecLevel.L2_2 },

			{ "3", VideoCodecLevel.L3 },
			{ "3.0", VideoCodecLevel.L3 },
			{ "30", VideoCodecLevel.L3 },

			{ "3.1", VideoCodecLevel.L3_1 },
			{ "31", VideoCodecLevel.L3_1 },

			{ "3.2", VideoCodecLevel.L3_2 },
			{ "32", VideoCodecLevel.L3_2 },

			{ "4", VideoCodecLevel.L4 },
			{ "4.0", VideoCodecLevel.L4 },
			{ "40", VideoCodecLevel.L4 },

			{ "4.1", VideoCodecLevel.L4_1 },
			{ "41", VideoCodecLevel.L4_1 },

			{ "4.2", VideoCodecLevel.L4_2 },
			{ "42", VideoCodecLevel.L4_2 },

			{ "5", VideoCodecLevel.L5 },
			{ "5.0", VideoCodecLevel.L5 },
			{ "50", VideoCodecLevel.L5 },

			{ "5.1", VideoCodecLevel.L5_1 },
			{ "51", VideoCodecLevel.L5_1 },

			{ "5.2", VideoCodecLevel.L5_2 },
			{ "52", VideoCodecLevel.L5_2 },

			{ "6", VideoCodecLevel.L6 },
			{ "6.0", VideoCodecLevel.L6 },
			{ "60", VideoCodecLevel.L6 },

			{ "6.1", VideoCodecLevel.L6_1 },
			{ "61", VideoCodecLevel.L6_1 },

			{ "6.2", VideoCodecLevel.L6_2 },
			{ "62", VideoCodecLevel.L6_2 },
		});

		/// <summary>
		/// Names and numeric strings both map here, and only four distinct profiles come out;
		/// "stereo high" and "128", for example, both yield High. Any key containing an uppercase
		/// letter could never match the lowercased input.
		/// </summary>
		private static Lazy<Dictionary<string, VideoCodecProfile>> LazyProfileLookupTable { get; } = new Lazy<Dictionary<string, VideoCodecProfile>>(() => new Dictionary<string, VideoCodecProfile>
		{
			{ "scalable constrained baseline", VideoCodecProfile.Baseline },
			{ "595", VideoCodecProfile.Baseline },

			{ "scalable baseline", VideoCodecProfile.Baseline },
			{ "83", VideoCodecProfile.Baseline },

			{ "baseline", VideoCodecProfile.Baseline },
			{ "66", VideoCodecProfile.Baseline },

			{ "constrained baseline", VideoCodecProfile.Baseline },
			{ "578", VideoCodecProfile.Baseline },

			{ "main", VideoCodecProfile.Main },
			{ "77", VideoCodecProfile.Main },

			{ "88", VideoCodecProfile.Extended },
			{ "extended", VideoCodecProfile.Extended },

			{ "high", VideoCodecProfile.High },
			{ "100", VideoCodecProfile.High },

			{ "stereo high", VideoCodecProfile.High },
			{ "128", VideoCodecProfile.High },

			{ "multiview high", VideoCodecProfile.High },
			{ "118", VideoCodecProfile.High },

			{ "mfc high profile", VideoCodecProfile.High },
			{ "134", VideoCodecProfile.High },

			{ "mfc depth high profile", VideoCodecProfile.High },
			{ "135", VideoCodecProfile.High },

			{ "multiview depth high profile", VideoCodecProfile.High },
			{ "138", VideoCodecProfile.High },

			{ "enhanced multiview depth high profile", VideoCodecProfile.High },
			{ "139", VideoCodecProfile.High },

			{ "high 4:4:4 intra", VideoCodecProfile.High },
			{ "2292", VideoCodecProfile.High },

			{ "high 4:4:4 predictive", VideoCodecProfile.High },
			{ "244", VideoCodecProfile.High },

			{ "high 4:4:4", VideoCodecProfile.High },
			{ "144", VideoCodecProfile.High },

			{ "high 4:4:2 intra", VideoCodecProfile.High },
			{ "2170", VideoCodecProfile.High },

			{ "high 4:4:2", VideoCodecProfile.High },
			{ "122", VideoCodecProfile.High },

			{ "high 10 intra", VideoCodecProfile.High },
			{ "2158", VideoCodecProfile.High },

			{ "high 10", VideoCodecProfile.High },
			{ "110", VideoCodecProfile.High },

			{ "cavlc 444 intra", VideoCodecProfile.High },
			{ "44", VideoCodecProfile.High },
		});
	}
}
