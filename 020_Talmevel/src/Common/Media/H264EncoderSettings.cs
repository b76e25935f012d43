using System;
using System.Runtime.Serialization;

namespace Talmevel.Common.Media
{
	[Serializable]
	public class H264EncoderSettings : IEncoderSettings
	{
		/// <summary>
		///   Value indicating whether to allow the use of CABAC entropy coding
		/// </summary>
		[DataMember]
		public bool CabacEnabled { get; set; }

		/// <summary>
		///   Value indicating whether to allow the use of B-frames
		/// </summary>
		[DataMember]
		public bool BFramesEnabled { get; set; }

		/// <summary>
		///   Value that sets the size of the rate control buffer. This is used to determine the instantaneous
		///   bit-rate, the buffer size is equal to this value times the max bitrate.
		/// </summary>
		public double MaxBitrateMultiple { get; private set; }

		/// <summary>
		/// maxBitrateMultiple must be greater than zero. The buffer size is this value times the
		/// max bitrate, so 2.0 with a 4000 kbps max gives an 8000 kbit buffer.
		/// </summary>
		public H264EncoderSettings(bool bFramesEnabled, bool cabacEnabled, double maxBitrateMultiple)
		{
			ChkArg.IsGreaterThan(maxBitrateMultiple, 0d, nameof(maxBitrateMultiple));

			BFramesEnabled = bFramesEnabled;
			CabacEnabled = cabacEnabled;
			MaxBitrateMultiple = maxBitrateMultiple;
		}
	}
}
