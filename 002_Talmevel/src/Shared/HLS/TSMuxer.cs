/*
 * Writes an MPEG transport stream of 188-byte packets to a caller's stream, carrying video under
 * PID 300 and ADTS-framed AAC audio under PID 301. The constructor writes one PAT and one PMT
 * packet at once. After that, each PutSample call either writes its sample straight away or holds
 * it in a queue, so that audio and video leave in rising time order. Each sample becomes one PES
 * packet spread over as many TS packets as it needs. Close writes whatever is still queued and
 * flushes, but leaves the output stream open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Talmevel.Shared.HLS
{
	//Transport stream packet is divided into AV packet
	// H.264 [AU1 [NAL1][NAL2]] [AU2[PPS][SPS][SLICE1][SLICE2]] ...
	// AAC [Raw1][Raw2][Raw3]

	public class TSMuxer : SafeDisposable
	{
		/// <summary>
		/// 188 bytes of 0xFF; EmitPAT and EmitPMT write a prefix of it to pad each table out to one
		/// full packet.
		/// </summary>
		private static readonly byte[] fillingBytes = CreateByteArray(0xFF, 188);

		private byte[] PAT = new byte[] {
			0x47 , 0x40 , 0x00 , 0x10 , 0x00 , 0x00 , 0xB0 , 0x0D ,
			0x00 , 0x00 , 0xC1 , 0x00 , 0x00 , 0x00 , 0x01 , 0xE1 ,
			0x00 , 0xB3 , 0x58 , 0x82 , 0xB7
		};

		private readonly byte[] PMTAudioVideo = new byte[] {
			 0x47 , 0x41 , 0x00 , 0x10 , 0x00 , 0x02 , 0xB0 , 0x17 ,
			 0x00 , 0x01 , 0xC1 , 0x00 , 0x00 , 0xE1 , 0x2C , 0xF0 ,
			 0x00 , 0x1B , 0xE1 , 0x2C , 0xF0 , 0x00 , 0x0F , 0xE1 ,
			 0x2D , 0xF0 , 0x00 , 0x61 , 0xAD , 0x1D , 0x3C
		};

		private readonly byte[] PMTVideoOnly = new byte[] {
			0x47 , 0x41 , 0x00 , 0x10 , 0x00 , 0x02 , 0xB0 , 0x12 ,
			0x00 , 0x01 , 0xC1 , 0x00 , 0x00 , 0xE1 , 0x2C , 0xF0 ,
			0x00 , 0x1B , 0xE1 , 0x2C , 0xF0 , 0x00 , 0xC6 , 0xB5 ,
			0xEA , 0x12
		};

		private readonly byte[] PMTAudioOnly = new byte[] {
			0x47 , 0x41 , 0x00 , 0x10 , 0x00 , 0x02 , 0xB0 , 0x12 ,
			0x00 , 0x01 , 0xC1 , 0x00 , 0x00 , 0xE1 , 0x2D , 0xF0 ,
			0x00 , 0x0F , 0xE1 , 0x2D , 0xF0 , 0x00 , 0x3F , 0xEA ,
			0x17 , 0xD0
		};

		/// <summary>
		/// The four time fields hold long.MinValue until the first sample of that kind arrives; any
		/// negative value is read as "not seen yet".
		/// </summary>
		private long videoTimeFirst;
		private long videoTimeLast;
		private long audioTimeFirst;
		private long audioTimeLast;

		private bool videoExists;
		private bool audioExists;
		private byte audioChannels;
		private byte audioSamplingRateIndex;

		private BinaryWriterLeaveOpen writer;
		private int videoContinuityCounter;
		private int audioContinuityCounter;
		private int sequence;
		/// <summary>
		/// Tells which kind of sample the queue holds; the queue never holds audio and video at
		/// once.
		/// </summary>
		private bool audioQueued;

		private Queue<Sample> queue = new Queue<Sample>();

		/// <summary>
		/// Throws if neither stream exists. Otherwise the output starts with two 188-byte table
		/// packets before any sample.
		/// </summary>
		public TSMuxer(bool videoExists, bool audioExists, byte audioChannels, byte audioSamplingRateIndex, int sequence, Stream output)
		{
			if (!videoExists && !audioExists)
			{
				throw new TSMuxerException("At least, one video or audio should exists.");
			}

			this.videoTimeFirst = long.MinValue;
			this.videoTimeLast = long.MinValue;
			this.audioTimeFirst = long.MinValue;
			this.audioTimeLast = long.MinValue;

			this.videoExists = videoExists;
			this.audioExists = audioExists;
			this.audioChannels = audioChannels;
			this.audioSamplingRateIndex = audioSamplingRateIndex;
			this.writer = new BinaryWriterLeaveOpen(output);
			this.sequence = sequence;
			this.videoContinuityCounter = 0;
			this.audioContinuityCounter = 0;

			EmitPAT();
			EmitPMT();
		}

		/// <summary>
		/// Only drops the writer reference; it neither drains the queue nor flushes, which Close
		/// does.
		/// </summary>
		protected override void CleanupDisposableObjects()
		{
			if (this.writer != null)
			{
				this.writer = null;
			}
		}

		protected override void CleanupUnmanagedResources()
		{
			Close();
		}

		/// <summary>
		/// Queued samples are written in queue order, all as the kind audioQueued names. Setting
		/// writer to null makes a second call do nothing.
		/// </summary>
		public void Close()
		{
			if (this.writer != null)
			{
				foreach (Sample s in this.queue) 
				{
					if (this.audioQueued) 
					{
						EmitAudioSample(s.time, s.data);
					}
					else 
					{
						EmitVideoSample(s.time, s.data);
					}
				}
				this.writer.Flush();
				this.writer = null;
			}
		}

		/// <summary>
		/// Suppose video arrives at time 0 before any audio: audioTimeLast is still negative, so
		/// the frame is queued. Audio then arrives at 0. The drain loop emits that video frame and
		/// empties the queue, and the final block emits the audio directly because videoTimeLast
		/// (0) is not below 0.
		/// </summary>
		public void PutSample(bool isAudio, long time, byte[] data)
		{
			if (isAudio)
			{
				if (audioTimeFirst < 0)
				{
					audioTimeFirst = time;
				}

				audioTimeLast = time;
			}
			else
			{
				if (videoTimeFirst < 0)
				{
					videoTimeFirst = time;
				}

				videoTimeLast = time;
			}

			// A sample of the queued kind is appended. A sample of the other kind first releases
			// queued samples with time <= its own.
			if (this.queue.Count > 0)
			{
				if (audioQueued)
				{
					if (isAudio)
					{
						this.queue.Enqueue(new Sample(audioTimeLast, data));
					}
					else
					{
						//Emit each audio data which is earlier than the video data
						while (this.queue.Count > 0)
						{
							Sample s = this.queue.Peek();
							if (s.time <= time)
							{
								EmitAudioSample(s.time, s.data);
								this.queue.Dequeue();
							}
							else
							{
								break;
							}
						}

						//Remaining audio data is later, so emit video data
						if (this.queue.Count > 0)
						{
							EmitVideoSample(time, data);
						}
					}
				}
				else
				{
					if (isAudio)
					{
						//Emit each video data which is earlier than the audio data
						while (this.queue.Count > 0)
						{
							Sample s = this.queue.Peek();
							if (s.time <= time)
							{
								EmitVideoSample(s.time, s.data);
								this.queue.Dequeue();
							}
							else
							{
								break;
							}
						}

						//Remaining video data is later, so emit audio data
						if (this.queue.Count > 0)
						{
							EmitAudioSample(time, data);
						}
					}
					else
					{
						this.queue.Enqueue(new Sample(videoTimeLast, data));
					}
				}
			}

			// A sample is held only when both streams exist and it is later than the other
			// stream's last seen time. With a single stream, every sample is written at once.
			if (this.queue.Count == 0)
			{
				if (isAudio)
				{
					if (this.videoExists && this.audioExists && this.videoTimeLast < time)
					{
						this.queue.Enqueue(new Sample(time, data));
						this.audioQueued = true;
					}
					else
					{
						EmitAudioSample(time, data);
					}
				}
				else
				{
					if (this.videoExists && this.audioExists && this.audioTimeLast < time)
					{
						this.queue.Enqueue(new Sample(time, data));
						this.audioQueued = false;
					}
					else
					{
						EmitVideoSample(time, data);
					}
				}
			}
		}

		/// <summary>
		/// Measured on video when video exists, otherwise on audio. It is last minus first in the
		/// caller's time units, and 0 before any sample of that stream.
		/// </summary>
		public long GetDuration()
		{
			if (videoExists)
			{
				if (videoTimeFirst < 0 || videoTimeLast < 0)
				{
					return 0;
				}

				return videoTimeLast - videoTimeFirst;
			}
			else
			{
				if (audioTimeFirst < 0 || audioTimeLast < 0)
				{
					return 0;
				}

				return audioTimeLast - audioTimeFirst;
			}
		}

		private void EmitPAT()
		{
			// The sequence number modulo 16 is ORed into the fourth byte of the table, the same
			// byte where WriteTSHeader keeps the continuity counter.
			this.PAT[3] |= (byte)(this.sequence % 16);
			this.writer.Write(this.PAT);
			this.writer.Write(fillingBytes, 0, 188 - this.PAT.Length);
		}

		private void EmitPMT()
		{
			// The constructor guarantees at least one stream, so the last choice is reached only
			// for audio without video.
			byte[] pmt = (audioExists && videoExists) ? this.PMTAudioVideo : ((!audioExists && videoExists) ? this.PMTVideoOnly : this.PMTAudioOnly);

			pmt[3] |= (byte)(this.sequence % 16);
			this.writer.Write(pmt);
			this.writer.Write(fillingBytes, 0, 188 - pmt.Length);
		}

		//CC may not continuous
		private void EmitVideoSample(long time, byte[] data)
		{
			// The first packet holds 4 header bytes, an 8-byte PCR adaptation field and a 19-byte
			// PES header, which leaves 157 payload bytes. A 100-byte frame gets 57 stuffing bytes
			// inside the adaptation field and fits in one packet. An empty array writes nothing.
			int c = 0;
			int offset = 0;

			int remainLen = data.Length;
			while (remainLen > 0)
			{
				if (c == 0)
				{
					int firstStuffingLen = (data.Length < 157) ? (157 - data.Length) : (0);
					WriteTSHeader(true, true, 300, this.videoContinuityCounter);
					WritePCRAdaptation(time, firstStuffingLen);
					WriteVideoPESHeader(time);
					int size = (data.Length < 157) ? (data.Length) : (157);
					writer.Write(data, offset, size);
					offset += size;
					remainLen -= size;
				}
				else if (remainLen >= 184)
				{

					WriteTSHeader(false, false, 300, this.videoContinuityCounter);
					writer.Write(data, offset, 184);
					offset += 184;
					remainLen -= 184;
				}
				else
				{
					// The last packet pads with a stuffing adaptation field of 184 - remainLen
					// bytes, so each packet totals 188.
					WriteTSHeader(false, true, 300, this.videoContinuityCounter);
					WriteStuffingAdaptation(184 - remainLen);
					writer.Write(data, offset, remainLen);
					offset += remainLen;
					remainLen = 0;
				}

				this.videoContinuityCounter = (this.videoContinuityCounter + 1) % 16;
				c++;
			}
		}

		//CC may not continuous
		private void EmitAudioSample(long time, byte[] data)
		{
			// The first packet holds a 4-byte header, a 19-byte PES header and a 7-byte ADTS
			// header, which leaves 158 payload bytes. A shorter frame is padded by a stuffing
			// field of 158 - length bytes placed ahead of the PES header.
			int c = 0;
			int offset = 0;
			int remainLen = data.Length;

			while (remainLen > 0)
			{
				if (c == 0)
				{
					if (data.Length < 158)
					{
						WriteTSHeader(true, true, 301, this.audioContinuityCounter);
						WriteStuffingAdaptation(158 - remainLen);
						WriteAudioPESHeader(time, data.Length + 7);
						WriteADTSHeader(data.Length);
						writer.Write(data, offset, remainLen);
						offset += remainLen;
						remainLen = 0;
					}
					else
					{
						WriteTSHeader(true, false, 301, this.audioContinuityCounter);
						WriteAudioPESHeader(time, data.Length + 7);
						WriteADTSHeader(data.Length);
						writer.Write(data, offset, 158);
						offset += 158;
						remainLen -= 158;
					}
				}
				else if (remainLen >= 184)
				{
					WriteTSHeader(false, false, 301, this.audioContinuityCounter);
					writer.Write(data, offset, 184);
					offset += 184;
					remainLen -= 184;
				}
				else
				{
					WriteTSHeader(false, true, 301, this.audioContinuityCounter);
					WriteStuffingAdaptation(184 - remainLen);
					writer.Write(data, offset, remainLen);
					offset += remainLen;
					remainLen = 0;
				}

				this.audioContinuityCounter = (this.audioContinuityCounter + 1) % 16;
				c++;
			}
		}

		/// <summary>
		/// The PID's high bits go into byte 1 together with 0x40 when a PES packet starts. Byte 3
		/// is 0x30 with an adaptation field or 0x10 without one, ORed with the counter. Callers
		/// keep the counter within 0..15.
		/// </summary>
		private void WriteTSHeader(bool start, bool adaptation, int pid, int continuityCounter)
		{
			byte[] header = new byte[4];
			header[0] = 0x47;
			int pidH = pid >> 8;
			int pidL = pid & 0b11111111;
			header[1] = (byte)((pidH) | ((start) ? (0b01000000) : (0)));
			header[2] = (byte)pidL;
			header[3] = (byte)(((adaptation) ? (0b00110000) : (0b00010000)) | continuityCounter);

			writer.Write(header);
		}

		/// <summary>
		/// header[0] counts the bytes after itself: the flag byte, the 6 PCR bytes and the
		/// stuffing, so 7 + stuffingLength.
		/// </summary>
		private void WritePCRAdaptation(long time, int stuffingLength)
		{
			byte[] header = CreateByteArray(0xFF, 8 + stuffingLength);
			header[0] = (byte)(7 + stuffingLength);
			header[1] = 0b00010000;
			FillPCR(header, 2, time);

			writer.Write(header, 0, 8 + stuffingLength);
		}

		private void FillPCR(byte[] data, int start, long time)
		{
			// If time counts 100-ns ticks, one second (10,000,000) becomes 27,000,000 PCR ticks,
			// split into base 90,000 and extension 0.
			long pcr = time * 27 / 10;
			long pcr0 = pcr / 300;
			long pcr1 = pcr % 300;

			data[start + 0] = (byte)((pcr0 >> 25) & 0xFF);
			data[start + 1] = (byte)((pcr0 >> 17) & 0xFF);
			data[start + 2] = (byte)((pcr0 >> 9) & 0xFF);
			data[start + 3] = (byte)((pcr0 >> 1) & 0xFF);
			data[start + 4] = (byte)((((pcr0 & 0b1) << 7 | 0b1111110) | ((pcr1 >> 8) & 0b1)) & 0xFF);
			data[start + 5] = (byte)((pcr1) & 0xFF);
		}

		/// <summary>
		/// header[0] is the field length excluding itself. A single-byte field therefore holds just
		/// 0, and longer fields add a zero flag byte followed by 0xFF padding.
		/// </summary>
		private void WriteStuffingAdaptation(int length)
		{
			byte[] header = CreateByteArray(0xFF, length);
			header[0] = (byte)(length - 1);
			if (length >= 2)
			{
				header[1] = 0x00;
			}

			writer.Write(header, 0, length);
		}

		private void WriteVideoPESHeader(long time)
		{
			byte[] data = new byte[19];
			data[0] = 0x00;
			data[1] = 0x00;
			data[2] = 0x01;
			data[3] = 0xE0;
			// A PES length of 0 leaves the video packet length unbounded.
			data[4] = 0;
			data[5] = 0;
			data[6] = 0x84;
			data[7] = 0xC0;
			data[8] = 10;
			FillPTS(data, 9, time);
			data[9] |= 0b00110000; //nibble "0011" = presence of optionnal PTS and DTS
			FillPTS(data, 14, time);
			data[14] |= 0b00010000; //nibble "0001" = DTS

			writer.Write(data);
		}

		private void WriteAudioPESHeader(long time, int dataLength)
		{
			byte[] data = new byte[19];
			data[0] = 0x00;
			data[1] = 0x00;
			data[2] = 0x01;
			data[3] = 0xC0;
			// The PES length counts the bytes after byte 5: 3 flag and length bytes, 10 PTS/DTS
			// bytes and the payload. A 100-byte AAC frame passes 107 here, which gives 120.
			int packetLength = dataLength + 13;
			data[4] = (byte)((packetLength & 0xFF00) >> 8);
			data[5] = (byte)(packetLength & 0x00FF);
			data[6] = 0x80;
			data[7] = 0xC0; // +PTS +DTS
			data[8] = 10;
			FillPTS(data, 9, time);
			data[9] |= 0b00110000; //nibble "0011" = presence of optionnal PTS and DTS
			FillPTS(data, 14, time);
			data[14] |= 0b00010000; //nibble "0001" = DTS

			writer.Write(data);
		}

		private void FillPTS(byte[] data, int start, long time)
		{
			// Converts time to 90 kHz units; one second of 100-ns ticks (10,000,000) gives 90,000.
			// PTS and DTS are both written from the same time.
			long pts = time * 9 / 1000;

			data[start + 0] = (byte)(((pts >> 29) & 0b11111110) | 0b00000001);
			data[start + 1] = (byte)((pts >> 22) & 0b11111111);
			data[start + 2] = (byte)(((pts >> 14) & 0b11111110) | 0b00000001);
			data[start + 3] = (byte)((pts >> 7) & 0b11111111);
			data[start + 4] = (byte)(((pts & 0b1111111) << 1) | 0b00000001);
		}

		private void WriteADTSHeader(int length)
		{
			byte[] header = new byte[7];
			header[0] = 0xFF;
			header[1] = 0xF9;
			header[2] = (byte)(((this.audioSamplingRateIndex & 0b1111) << 2) | 0b01000000); //0110 11 = AAC LC, Freq Index, Channel Conf high bit
			header[3] = (this.audioChannels == 2) ? ((byte)0b10000000) : ((byte)0b01000000);
			header[4] = 0b00000000;
			header[5] = 0b00011111; // channel conf high bit + 0b111 counter
			header[6] = 0b11111100; // buffer size : 0x7FF (VBR) + nbr frame 0

			// The frame length includes the 7-byte header and is spread over 13 bits. For a
			// 100-byte frame, 107 gives 0 in header[3], 13 in header[4] and 3 << 5 in header[5].
			length += 7;

			header[3] |= (byte)((length >> 11) & 0b00000011);
			header[4] |= (byte)((length >> 3) & 0b11111111);
			header[5] |= (byte)(((length & 0b111) << 5));

			writer.Write(header);
		}

		private static byte[] CreateByteArray(byte value, int length)
		{
			byte[] data = new byte[length];
			for (int i = 0; i < length; ++i)
			{
				data[i] = value;
			}

			return data;
		}

		struct Sample
		{
			public long time;
			public byte[] data;

			public Sample(long time, byte[] data)
			{
				this.time = time;
				this.data = data;
			}
		}
	}

	/// <summary>
	/// BinaryWriter closes its stream only when disposing is true, so passing false here leaves the
	/// caller's stream open.
	/// </summary>
	class BinaryWriterLeaveOpen : BinaryWriter
	{
		public BinaryWriterLeaveOpen(Stream stream) : base(stream)
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(false);
		}
	}

	[Serializable]
	public class TSMuxerException : Exception
	{
		public TSMuxerException()
		{
		}

		public TSMuxerException(string message) : base(message)
		{
		}

		/// <summary>
		/// The format overloads build the message with string.Format.
		/// </summary>
		public TSMuxerException(string format, params object[] args) : base(string.Format(format, args))
		{
		}

		public TSMuxerException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public TSMuxerException(string format, Exception innerException, params object[] args) : base(string.Format(format, args), innerException)
		{
		}

		protected TSMuxerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
