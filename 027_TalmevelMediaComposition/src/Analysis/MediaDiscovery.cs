/*
 * Runs native media discovery on a file and wraps the resulting JSON properties, with accessors
 * that pull typed values from them. Execute checks that the file exists and calls the native
 * discoverer with a time limit. It then copies the returned buffer into managed memory, trims
 * trailing padding and parses it as JSON. The JSON is parsed before the native status is checked,
 * so that on failure its Error object can supply the domain, code and message for the thrown
 * exception. FromJson builds the same wrapper from JSON captured earlier, without calling native
 * code.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json.Linq;
using Talmevel.Media.Composition.Discovery;
using Talmevel.Media.Composition.Misc;
using Talmevel.Media.Error;
using Talmevel.Common;
using Talmevel.Media.Composition.Comparison;
using Talmevel.Media.Composition.NativeApi;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Composition.Data.V1;

namespace Talmevel.Media.Composition.Analysis
{
    public class MediaDiscovery
    {
		/// <summary>
		/// Time limit in seconds passed to the native discoverer when the caller gives none.
		/// </summary>
		public static readonly int DefaultSecondsAllowed = 60;

        public string Filename;
        public JObject InnerResult;

        public MediaDiscovery(string filename, JObject innerResult)
        {
            Filename = filename;
            InnerResult = innerResult;
        }

		/// <summary>
		/// Only an Integer token counts, so a Duration written as 12.5 or as a string gives null
		/// rather than a converted value; a null InnerResult also gives null.
		/// </summary>
		public long? Duration()
		{
			long? result = new long?();
			if (InnerResult != null)
			{
				JToken jt = InnerResult["Duration"];
				if (jt != null && jt.Type == JTokenType.Integer)
				{
					result = jt.ToObject<long>();
				}
			}
			return result;
		}

		public static MediaDiscovery Execute(string filename)
		{
			return Execute(filename, DefaultSecondsAllowed);
		}

        public static MediaDiscovery Execute(string filename, int secondsAllowed)
        {
			ChkExpect.FileExists(filename, "filename");

			ulong address;
			int length;
			PanErr theError = PanErr.OK;
            try
            {
				theError = DeprecatedNativeApi.Discover(out address, out length, filename, secondsAllowed);
			}
			catch (SEHException ex)
			{
				// Is onerous to officially publish managed library for supporting SEHException however it should still be raised
				throw new SEHException("An SEHException occurred during media discovery of " + filename + ".", ex);
			}

			JObject properties = null;
			byte[] bytes = null;
			if (length > 0)
			{
				bytes = new byte[length];
				if (DeprecatedNativeApi.GetBytes(bytes, address, length) != PanErr.OK)
					throw new System.InvalidOperationException("An unexpected error occured while fetching bytes during media discovery of " + filename + ".");

				// Trim trailing nulls and spaces
				int i;
				// Walks back from the end past NUL (0) and space (0x20) bytes; for a buffer ending
				// in '}' followed by two NULs and a space, the loop stops at '}' and i + 1 is the
				// JSON length.
				for(i = bytes.Length - 1; i >= 0 ;--i)
				{
					byte b = bytes[i];
					if(b != 0 && b != 0x20)
						break;
				}

				// A buffer made only of padding leaves i at -1, so properties stays null and no
				// parse is attempted.
				if(i >= 0)
					properties = JObject.Parse(Encoding.UTF8.GetString(bytes, 0, i + 1));
			}

            if (theError != PanErr.OK)
            {
				string msg = "An unexpected error occured while discovering " + filename + ".";
				if (properties != null)
				{
					JToken error = properties["Error"];
					if (error != null && error is JObject)
					{
						JObject eo = (JObject)error;
						string domain = eo["Domain"].ToObject<string>();
						long code = eo["Code"].ToObject<long>();
						msg = eo["Message"].ToObject<string>();
						msg = string.Format("An error occured while discovering {0}. [{1},{2}]: {3}", filename, domain, code, msg);
					}
				}
				throw new System.Exception(msg);
            }

			return new MediaDiscovery(filename, properties);
		}

		public static MediaDiscovery FromJson(string filename, string json)
		{
			JObject properties = JObject.Parse(json);
			return new MediaDiscovery(filename, properties);
		}
    
		/// <summary>
		/// Maps the ResultCode string onto DiscovererResultCode by name; a missing key, a
		/// non-string token or a name that doesn't match gives null.
		/// </summary>
		public DiscovererResultCode? Result()
		{
			DiscovererResultCode? result = new DiscovererResultCode?();
			if(InnerResult != null)
			{
				JToken jt = InnerResult["ResultCode"];
				DiscovererResultCode code;
				if (jt != null && jt.Type == JTokenType.String && Enum.TryParse(jt.ToObject<string>(), out code) == true)
				{
					result = code;
				}
			}
			return result;
		}
	}		// class MediaDiscovery
}		// namespace
