/*
 * Packs timed audio and video samples into an MPEG transport stream of 188-byte packets, writing
 * each packet straight to the caller's stream. The constructor writes the PAT and PMT tables
 * first. After that, each PutSample call either emits the sample at once or holds it in a queue,
 * so the two tracks come out roughly in time order. Each emitted sample becomes one PES packet
 * split across TS packets, with video on PID 300 and audio on PID 301, and each track keeps its
 * own 4-bit continuity counter. Close writes out any queued samples, flushes, and drops the
 * writer; the stream stays open.
 */
using Talmevel.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Talmevel.Shared.HLS
{
    public class TSMuxer : SafeDisposable
    {
        /// <summary>
        /// A full packet of 0xFF bytes; slices of it pad the PAT and PMT out to 188 bytes.
        /// </summary>
        static readonly byte[] fillingBytes = CreateByteArray(0xff, 188);
        /// <summary>
        /// This is an instance copy because EmitPAT ORs the sequence number into byte 3, and that
        /// change must not carry over to other muxers.
        /// </summary>
        byte[] PAT = new byte[]{ // PID = 0, ChangeCounter = 0 | INC, SectionNumber = 0, LastSectionNumber = 0
            0x47, 0x40, 0x00, 0x10, 0x00, 0x00, 0xB0, 0x0D, 0x00, 0x00, 0xC1, 0x00, 0x00, 0x00, 0x01, 0xE1, 0x00,
            0xB3, 0x58, 0x82, 0xB7
        };
        readonly byte[] PMTAudioVideo = new byte[]{ // PID = 0x100, ChangeCounter = 0 | INC, SectionNumber = 0, LastSectionNumber = 0
            0x47, 0x41, 0x00, 0x10, 0x00, 0x02, 0xB0, 0x17, 0x00, 0x01, 0xC1, 0x00, 0x00, 0xE1, 0x2C, 0xF0, 0x00, 0x1B, 0xE1, 0x2C, 0xF0, 0x00, 0x0F, 0xE1, 0x2D, 0xF0, 0x00, 0x61, 0xAD, 0x1D, 0x3C
        };
        readonly byte[] PMTVideoOnly = new byte[]{ // PID = 0x100, ChangeCounter = 0 | INC, SectionNumber = 0, LastSectionNumber = 0
            0x47, 0x41, 0x00, 0x10, 0x00, 0x02, 0xB0, 0x12, 0x00, 0x01, 0xC1, 0x00, 0x00, 0xE1, 0x2C, 0xF0, 0x00, 0x1B, 0xE1, 0x2C, 0xF0, 0x00, 0xC6, 0xB5, 0xEA, 0x12
        };
        readonly byte[] PMTAudioOnly = new byte[]{ // PID = 0x100, ChangeCounter = 0 | INC, SectionNumber = 0, LastSectionNumber = 0
            0x47, 0x41, 0x00, 0x10, 0x00, 0x02, 0xB0, 0x12, 0x00, 0x01, 0xC1, 0x00, 0x00, 0xE1, 0x2D, 0xF0, 0x00, 0x0F, 0xE1, 0x2D, 0xF0, 0x00, 0x3F, 0xEA, 0x17, 0xD0
        };

        /// <summary>
        /// long.MinValue marks "no sample yet". PutSample and GetDuration test for this with "&lt;
        /// 0", so any negative time also counts as unset.
        /// </summary>
        long videoTimeFirst = long.MinValue;
        long videoTimeLast = long.MinValue;
        long audioTimeFirst = long.MinValue;
        long audioTimeLast = long.MinValue;

        bool videoExists;
        bool audioExists;
        byte audioChannels;
        byte audioSamplingRateIndex;

        /// <summary>
        /// Set to null by Close; after that, the Emit methods have no writer, so Close must be the
        /// last call.
        /// </summary>
        BinaryWriterLeaveOpen writer = null;
        int videoContinuityCounter = 0;
        int audioContinuityCounter = 0;
        int sequence = 0;
        /// <summary>
        /// Tells which track the queued samples belong to. The queue only ever holds samples of one
        /// track at a time.
        /// </summary>
        bool audioQueued;
        /// <summary>
        /// Pairs a timestamp with a view of the caller's payload bytes. The bytes are copied only
        /// when they are written.
        /// </summary>
        struct Sample
        {
            public long time;
            public ReadOnlyMemory<byte> data;
            public Sample(long time, ReadOnlyMemory<byte> data)
            {
                this.time = time;
                this.data = data;
            }
        }
        Queue<Sample> queue = new Queue<Sample>();
        /// <summary>
        /// audioChannels and audioSamplingRateIndex are used only in the ADTS header of each audio
        /// frame. sequence sets the continuity counter of the PAT and PMT packets.
        /// </summary>
        public TSMuxer(bool videoExists, bool audioExists, byte audioChannels, byte audioSamplingRateIndex, int sequence, Stream output)
        {
            // Passing false for both tracks is rejected here, so EmitPMT always has at least one
            // stream to describe.
            if(!videoExists && !audioExists)
                throw new TSMuxerException("At least, one video or audio should exists.");
            this.videoExists = videoExists;
            this.audioExists = audioExists;
            this.audioChannels = audioChannels;
            this.audioSamplingRateIndex = audioSamplingRateIndex;
            writer = new BinaryWriterLeaveOpen(output);
            this.sequence = sequence;
            videoContinuityCounter = 0;
            audioContinuityCounter = 0;
            // PAT and PMT must come before any sample packets, because a player needs them to find
            // PIDs 300 and 301.
            EmitPAT(); EmitPMT();
        }

        #region IDisposable

        /// <summary>
        /// Dispose objects that continuously used.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            // Only drops the reference and flushes nothing. Samples still in the queue are written
            // only by Close.
            if(writer != null)
                writer = null;
        }

        /// <summary>
        /// Release objects calling native functions.
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
            Close();
        }

        #endregion

        /// <summary>
        /// A second call does nothing, because writer is already null. The queue is not cleared,
        /// only written out.
        /// </summary>
        public void Close()
        {
            if(writer != null)
            {
                // Every queued sample belongs to the same track, so the single audioQueued flag
                // picks the emit method for all of them.
                foreach(var it in queue)
                    if(audioQueued) EmitAudioSample(it.time, it.data);
                    else EmitVideoSample(it.time, it.data);
                writer.Flush();
                writer = null;
            }
        }

        /// <summary>
        /// When both tracks exist, a sample whose time is ahead of the other track's last time is
        /// held back. It is released once a later sample of the other track reaches it. For
        /// example, audio at 1000 after video at 500 is queued. Video at 800 is emitted, and the
        /// audio stays queued. Video at 1200 releases the audio at 1000 and is then queued itself,
        /// since 1000 &lt; 1200. The very first sample is always queued when both tracks exist,
        /// because the other track's last time is still long.MinValue.
        /// </summary>
        public void PutSample(bool isAudio, long time, ReadOnlyMemory<byte> data)
        {
            //track first and last time
            if(isAudio)
            {
                if(audioTimeFirst < 0)
                    audioTimeFirst = time;
                audioTimeLast = time;
            }
            else
            {
                if(videoTimeFirst < 0)
                    videoTimeFirst = time;
                videoTimeLast = time;
            }

            //If queue is not empty
            if(queue.Count > 0)
            {
                //If audio sample is queued,
                if(audioQueued)
                {
                    // audioTimeLast was just set to time above, so this stores the sample's own
                    // time.
                    if(isAudio)
                        queue.Enqueue(new Sample(audioTimeLast, data)); //append to queue
                    else
                    {
                        // Emits every held audio sample whose time is not later than this video
                        // sample. Equal times go out audio first.
                        while(queue.Count > 0)
                        {
                            var s = queue.Peek();
                            // If the oldest held sample is still later, all the rest are too,
                            // since they were queued in arrival order.
                            if(s.time > time)   //detect whether time is passed audio time
                                break;
                            EmitAudioSample(s.time, s.data);
                            queue.Dequeue();
                        }

                        //after the loop, queue could be empty, so check count 0 again.
                        if(queue.Count > 0)
                            EmitVideoSample(time, data);
                    }
                }
                else
                {
                    // The mirror case: video is held, so a new video sample joins the queue, and
                    // an audio sample drains it.
                    if(!isAudio)
                        queue.Enqueue(new Sample(videoTimeLast, data));
                    else
                    {
                        // Emits held video samples up to this audio sample's time. If the queue
                        // empties, the audio sample is handled by the empty-queue branch below.
                        while(queue.Count > 0)
                        {
                            var s = queue.Peek();
                            if(s.time > time)
                                break;
                            EmitVideoSample(s.time, s.data);
                            queue.Dequeue();
                        }

                        //after the loop, queue could be empty, so check count 0 again.
                        if(queue.Count > 0)
                            EmitAudioSample(time, data);
                    }
                }
            }

            //if queue is empty,
            if(queue.Count == 0)
            {
                // This is reached either with a queue that was empty from the start, or with one
                // that the drain loop above just emptied. In the second case the current sample
                // has not been written yet.
                if(isAudio)
                {
                    // Only with both tracks can a sample be ahead of anything. A single-track
                    // muxer writes every sample at once.
                    if(videoExists && audioExists && videoTimeLast < time)
                    {
                        queue.Enqueue(new Sample(time, data));
                        audioQueued = true;
                        return;
                    }
                    else
                    {
                        EmitAudioSample(time, data);
                        return;
                    }
                }
                else
                {
                    // Equal times are not queued; a video sample at the same time as the last
                    // audio sample is written at once.
                    if(videoExists && audioExists && audioTimeLast < time)
                    {
                        queue.Enqueue(new Sample(time, data));
                        audioQueued = false;
                        return;
                    }
                    else
                    {
                        EmitVideoSample(time, data);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Measured on the video track whenever video exists, and on the audio track otherwise. It
        /// returns 0 before that track's first sample, and also after just one sample (first and
        /// last are equal).
        /// </summary>
        public long GetDuration()
        {
            if(videoExists)
            {
                if(videoTimeFirst < 0 || videoTimeLast < 0)
                    return 0;
                return videoTimeLast - videoTimeFirst;
            }
            else
            {
                if(audioTimeFirst < 0 || audioTimeLast < 0)
                    return 0;
                return audioTimeLast - audioTimeFirst;
            }
        }

        /// <summary>
        /// The PAT table and its padding together fill exactly one 188-byte packet.
        /// </summary>
        private void EmitPAT()
        {
            // The low nibble of byte 3 is the continuity counter field of the TS header. For
            // example, sequence 17 puts 1 there.
            PAT[3] |= (byte)(this.sequence % 16);                       //Change counter of header
            writer.Write(PAT);
            writer.Write(fillingBytes, 0, 188-PAT.Length);
        }

        /// <summary>
        /// Picks the audio-only table whenever audio exists and video does not. The constructor
        /// rules out the case with neither track.
        /// </summary>
        private void EmitPMT()
        {
            // The chosen array is an instance field, so the OR below changes only this muxer's
            // copy.
            var PMT = audioExists && videoExists ? PMTAudioVideo : !audioExists && videoExists ? PMTVideoOnly : PMTAudioOnly;
            PMT[3] |= (byte)(this.sequence % 16);                       //Change counter of header
            writer.Write(PMT);
            writer.Write(fillingBytes, 0, 188-PMT.Length);
        }

        /// <summary>
        /// The first TS packet carries the PCR adaptation field and the PES header. The packets
        /// after it carry 184 bytes of payload each. A short final packet is padded with an
        /// adaptation field, so every packet is exactly 188 bytes.
        /// </summary>
        private void EmitVideoSample(long time, ReadOnlyMemory<byte> data)
        {
            int packetCount = 0;
            int dataIndex = 0;
            int restSize = data.Length;
            while(restSize > 0)
            {
                if(packetCount == 0)
                {
                    // 188 minus 4 (TS header), 8 (PCR adaptation), and 19 (PES header) leaves 157
                    // payload bytes. A 100-byte sample gets 57 stuffing bytes: 4 + 65 + 19 + 100 =
                    // 188.
                    int stuffingLength = data.Length < (188 - 4 - 8 - 19) ? (188 - 4 - 8 - 19 - data.Length) : 0;
                    WriteTSHeader(true, true, 300, this.videoContinuityCounter);
                    WritePCRAdaptation(time, stuffingLength);
                    WriteVideoPESHeader(time);
                    // Samples of 157 bytes or more put their first 157 bytes here, and the rest go
                    // into the packets that follow.
                    var size1 = data.Length < (188 - 4 - 8 - 19) ? data.Length : (188 - 4 - 8 - 19);
                    Write(data, dataIndex, size1);
                    dataIndex += size1;
                    restSize -= size1;
                }
                else
                {
                    // 184 is 188 minus the 4-byte TS header, the full payload of a packet with no
                    // adaptation field.
                    if(restSize >= 184)
                    {
                        WriteTSHeader(false, false, 300, this.videoContinuityCounter);
                        Write(data, dataIndex, 184);
                        dataIndex += 184;
                        restSize -= 184;
                    }
                    else
                    {
                        // For example, 180 bytes left gives a 4-byte adaptation field, which fills
                        // the packet to 4 + 4 + 180 = 188.
                        WriteTSHeader(false, true, 300, this.videoContinuityCounter);
                        WriteStuffingAdaptation(184 - restSize);
                        Write(data, dataIndex, restSize);
                        dataIndex += restSize;
                        restSize = 0;
                    }
                }
                // The counter is 4 bits, so it wraps from 15 back to 0. It carries over between
                // samples on this muxer.
                this.videoContinuityCounter = (this.videoContinuityCounter + 1) % 16;
                packetCount++;
            }
        }

        /// <summary>
        /// Works like EmitVideoSample, but with no PCR. The first packet holds the TS header, the
        /// PES header, and a 7-byte ADTS header. That leaves 188 − 4 − 19 − 7 = 158 payload bytes.
        /// </summary>
        private void EmitAudioSample(long time, ReadOnlyMemory<byte> data)
        {
            int packetCount = 0;
            int dataIndex = 0;
            int restSize = data.Length;
            while(restSize > 0)
            {
                if(packetCount == 0)
                {
                    // A sample under 158 bytes fits in one packet, padded by stuffing. For
                    // example, 100 bytes needs 58 stuffing bytes: 4 + 58 + 19 + 7 + 100 = 188.
                    if(data.Length < (188 - 4 - 19 - 7))
                    {
                        WriteTSHeader(true, true, 301, this.audioContinuityCounter);
                        // restSize still equals data.Length here, because nothing has been written
                        // yet.
                        WriteStuffingAdaptation(188 - 4 - 19 - 7 - restSize);
                        WriteAudioPESHeader(time, data.Length + 7);
                        WriteADTSHeader(data.Length);
                        Write(data, dataIndex, restSize);
                        dataIndex += restSize;
                        restSize = 0;
                    }
                    else
                    {
                        // No adaptation field is needed; exactly 158 bytes fill the first packet,
                        // and the rest go to later packets.
                        WriteTSHeader(true, false, 301, this.audioContinuityCounter);
                        WriteAudioPESHeader(time, data.Length + 7);
                        WriteADTSHeader(data.Length);
                        Write(data, dataIndex, (188 - 4 - 19 - 7));
                        dataIndex += (188 - 4 - 19 - 7);
                        restSize -= (188 - 4 - 19 - 7);
                    }
                }
                else
                {
                    if(restSize >= 184)
                    {
                        WriteTSHeader(false, false, 301, this.audioContinuityCounter);
                        Write(data, dataIndex, 184);
                        dataIndex += 184;
                        restSize -= 184;
                    }
                    else
                    {
                        WriteTSHeader(false, true, 301, this.audioContinuityCounter);
                        WriteStuffingAdaptation(184 - restSize);
                        Write(data, dataIndex, restSize);
                        dataIndex += restSize;
                        restSize = 0;
                    }
                }
                this.audioContinuityCounter = (this.audioContinuityCounter + 1) % 16;
                packetCount++;
            }
        }

        /// <summary>
        /// PIDs are limited to 13 bits. continuityCounter must already be below 16, or it would
        /// overwrite the control bits.
        /// </summary>
        private void WriteTSHeader(bool start, bool adaptation, int pid, int continuityCounter)
        {
            var data = new byte[4];
            data[0] = 71;                                       // sync_byte
            int p1 = pid >> 8;
            int p2 = pid & 255;
            // PID 300 gives p1 = 1 and p2 = 44. The 64 bit marks the first packet of a PES packet.
            data[1] = (byte)(p1 | (start ? 64 : 0));            // transport_error_indicator=0, payload_unit_start_indicator, transport_priority=0, PID
            data[2] = (byte)p2;                                 // PID
            // 48 sets adaptation_field_control to '11' (adaptation field plus payload), and 16
            // sets it to '01' (payload only).
            data[3] = (byte)((adaptation ? 48 : 16) | continuityCounter); // transport_scrambling_control=0, adaptation_field_control=3/1, continuity_counter
            writer.Write(data);
        }

        /// <summary>
        /// The field is 8 bytes: the length byte, the flags byte, and the 6-byte PCR. These are
        /// followed by stuffingLength bytes of 0xFF, which pad a short first video packet.
        /// </summary>
        private void WritePCRAdaptation(long time, int stuffingLength)
        {
            // Prefilling with 0xFF leaves the trailing stuffing bytes correct, since only the
            // first 8 bytes are overwritten.
            var data = CreateByteArray(0xff, 8 + stuffingLength);
            data[0] = (byte)(7 + stuffingLength);                // adaptation_field_length = next_byte(7)
            data[1] = 0x10;                                     // discontinuity_indicator(0) + random_access_indicator(0) 
                                                                // + elementary_stream_priority_indicator(0) + PCR_flag(1) 
                                                                // + OPCR_flag(0) + splicing_point_flag(0) 
                                                                // + transport_private_data_flag(0) + adaptation_field_extension_flag(0)
            FillPCR(data, 2, time);
            writer.Write(data, 0, 8 + stuffingLength);
        }

        /// <summary>
        /// Writes a 33-bit base on the 90 kHz clock, then 6 reserved bits set to 1, then a 9-bit
        /// extension in 27 MHz units.
        /// </summary>
        private void FillPCR(byte[] data, int start, long time)
        {
            // The factor 27/10 turns 10,000,000 units per second into the 27 MHz clock. For
            // example, time 10,000,001 gives t1 = 27,000,002, base t2 = 90,000, and extension low
            // = 2.
            long t1 = time * 27 / 10; // 90000*300
            long t2 = t1 / 300;
            long low = t1 % 300;

            // PCR(program_clock_reference_base) - start - 33bit
            data[start+0] = (byte)((t2 >> 25) & 0xff);
            data[start+1] = (byte)((t2 >> 17) & 0xff);
            data[start+2] = (byte)((t2 >>  9) & 0xff);
            data[start+3] = (byte)((t2 >>  1) & 0xff);
            // The lowest base bit is followed by the six reserved 1 bits (0x7e) and then the top
            // bit of the 9-bit extension.
            data[start+4] = (byte)(((t2 & 0x01) << 7) | 0x7e | ((low >> 8) & 0x01));
            data[start+5] = (byte)(low &0xff);
            // End - PCR - 0011 1111
        }

        /// <summary>
        /// length counts the whole field, including its length byte. 184 − restSize can be as small
        /// as 1, for example with 183 bytes left.
        /// </summary>
        private void WriteStuffingAdaptation(int length)
        {
            var data = CreateByteArray(255, length);
            data[0] = (byte)(length - 1);       // field_length = next_byte(length-1)
            // A 1-byte field is just a length byte of 0, with no flags byte. Longer fields get a
            // zero flags byte, and the rest stays 0xFF.
            if (length >= 2)
            {
                data[1] = 0x00;                 // discontinuity_indicator(0) + random_access_indicator(0) 
                                                // + elementary_stream_priority_indicator(0) + PCR_flag(0) 
                                                // + OPCR_flag(0) + splicing_point_flag(0) 
                                                // + transport_private_data_flag(0) + adaptation_field_extension_flag(0)
            }
            writer.Write(data, 0, length);
        }

        /// <summary>
        /// PTS and DTS are written with the same time, since samples here carry only one timestamp.
        /// </summary>
        private void WriteVideoPESHeader(long time)
        {
            var data = new byte[19];
            data[0] = 0x00;                     // Packet_start_code_prefix (0x000001)
            data[1] = 0x00;
            data[2] = 0x01;
            data[3] = 0xe0;                     // stream_id(0xe0)
            // A length of 0 leaves the PES length unspecified, which transport streams allow for
            // video. This lets video frames be any size.
            data[4] = 0x00; data[5] = 0x00;     // PES_packet_length
            data[6] = 0x84;                     // '10', PES_scrambling_control(0), PES_priority(0), data_alignment_indicator(1), copyright(0), original_or_copy(0)
            data[7] = 0xC0;                     // PTS_DTS_fdlags(0x03), ESCR_flag(0), ES_rate_flag(0), DSM_trick_mode_flag(0), additional_copy_flag(0), PES_CRC_flag(0), PES_extension_flag(0)
            data[8] = 10;                       // PES_header_data_length(0x0a) = PTS length(5) + DTS length(5)
            // PTS - 5 bytes
            FillPTS(data, 9, time);
            data[9] |= 0x30;                    // if ( PTS_DTS_fields == 0x03 )
            // DTS - 5 bytes
            FillPTS(data, 14, time);
            data[14] |= 0x10;
            writer.Write(data);
        }

        /// <summary>
        /// dataLength includes the 7-byte ADTS header. The 13 added below covers the bytes after
        /// the length field: 3 flag and length bytes plus 10 bytes of PTS and DTS. For example, a
        /// 100-byte frame gives 107 + 13 = 120.
        /// </summary>
        private void WriteAudioPESHeader(long time, int dataLength)
        {
            var data = new byte[19];
            data[0] = 0x00;                     // Packet_start_code_prefix (0x000001)
            data[1] = 0x00;
            data[2] = 0x01;
            data[3] = 0xc0;                     // stream_id(0xc0)

            // Add 13 counting the pts and dts lengths
            var l = dataLength + 13;
            // The field is 16 bits, so larger values keep only their low 16 bits.
            data[4] = (byte)((l & 0xff00) >> 8);// PES_packet_length
            data[5] = (byte)(l & 0xff);         // PES_packet_length
            data[6] = 0x80;                     // '10', PES_scrambling_control(0), PES_priority(0), data_alignment_indicator(0), copyright(0), original_or_copy(0),
            data[7] = 0xC0;                     // PTS_DTS_fdlags(0x03), ESCR_flag(0), ES_rate_flag(0), DSM_trick_mode_flag(0), additional_copy_flag(0), PES_CRC_flag(0), PES_extension_flag(0)
            data[8] = 10;                       // PES_header_data_length(0x0a) = PTS length(5) + DTS length(5)
            // PTS - 5 bytes
            FillPTS(data, 9, time);
            data[9] |= 0x30;                    // if ( PTS_DTS_fields == 0x03 )
            // DTS - 5 bytes
            FillPTS(data, 14, time);
            data[14] |= 0x10;
            writer.Write(data);
        }

        /// <summary>
        /// Packs a 33-bit value into 5 bytes: 3, 15, and 15 bits, each group followed by a marker
        /// bit of 1. The callers then OR in the '0011' (PTS) or '0001' (DTS) prefix nibble.
        /// </summary>
        private void FillPTS(byte[] data, int start, long time)
        {
            // The factor 9/1000 turns 10,000,000 units per second into the 90 kHz clock. For
            // example, time 10,000,000 gives t = 90,000.
            long t = time * 9 / 1000;   // 90 * 1000000
            // The shift by 29 with mask 0xfe puts bits 32 to 30 in positions 3 to 1, which leaves
            // bit 0 for the marker.
            data[start]   = (byte)(((t >> 29) & 0xfe) | 0x01);
            data[start+1] = (byte)((t >> 22) & 0xff);
            data[start+2] = (byte)(((t >> 14) & 0xfe) | 0x01);
            data[start+3] = (byte)((t >> 7) & 0xff);
            data[start+4] = (byte)(((t & 0x7f) << 1) | 0x01);
        }

        /// <summary>
        /// length is the raw AAC frame size. frame_length in the header counts the frame plus this
        /// 7-byte header, and is spread over 13 bits in bytes 3 to 5.
        /// </summary>
        private void WriteADTSHeader(int length)
        {
            var data = new byte[7];
            data[0] = 0xff;                                         // syncword (12 bits) 0xFFF
            data[1] = 0xf9;                                         // syncword + ID = MPEG-2 + layer = 0 + protection_absent = 1
            // 64 sets the profile bits to '01'. The sampling index takes the next 4 bits, and the
            // top channel bit stays 0.
            data[2] = (byte)((audioSamplingRateIndex & 15) << 2 | 64);  // profile = AAC + sampling_frequency_index + private_bit = 0 + channel_configuration(first bit)
            // Only the lower two channel bits are set: '10' for 2 channels, and '01' for any other
            // count.
            data[3] = audioChannels == 2 ? (byte)0x80 : (byte)0x40; // channel_configuration (last 2 bits) + original_copy + home + ..
            data[4] = 0x00;                                         // ..+ copyright_id_bit + copyright_id_start + frame_length(first 2 bits)
            // 0x1f here and 0xfc in byte 6 set all 11 buffer-fullness bits to 1. The last 2 bits
            // stay 0, for one raw data block per frame.
            data[5] = 0x1f;                                         // frame_length(cont, next 8 bits)
            data[6] = 0xfc;                                         // frame_length(cont, last 3 bits) + adts_buffer_fullness(complicated case => not handled)
            // For example, length 100 becomes 107. That puts 0 in byte 3, 107 >> 3 = 13 in byte 4,
            // and 3 << 5 = 0x60 in byte 5.
            length += 7;
            data[3] |= (byte)((length >>  11) & 0x03);              // frame_length
            data[4] |= (byte)((length >>  3) & 0xff);               // frame_length
            data[5] |= (byte)((length & 7) << 5);                   // frame_length + adts_buffer_fullness (not handled)
            writer.Write(data);
        }

        /// <summary>
        /// BinaryWriter takes a byte array, so the slice is copied into a new array before it is
        /// written.
        /// </summary>
        private void Write(ReadOnlyMemory<byte> data, int dataIndex, int dataSize)
        {
            var source = data.Slice(dataIndex, dataSize);
            writer.Write(source.ToArray()); // Memory could be embedded Array or float[], byte[], char[] string
        }

        /// <summary>
        /// Used both for the shared padding packet and for adaptation fields, whose unset bytes
        /// must be 0xFF stuffing.
        /// </summary>
        private static byte[] CreateByteArray(byte value, int length)
        {
            var data = new byte[length];
            for(int i = 0; i < length; i++)
                data[i] = value;
            return data;
        }
    }

    /// <summary>
    /// Lets the muxer's writer be disposed without closing the caller's output stream.
    /// </summary>
    internal class BinaryWriterLeaveOpen : BinaryWriter
    {
        public BinaryWriterLeaveOpen(Stream stream) : base(stream) {}

        /// <summary>
        /// Passing false skips the base class's stream close, which happens only when disposing is
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(false);
        }
    }

    [Serializable]
    public class TSMuxerException : Exception
    {
        public TSMuxerException() { }
        public TSMuxerException(string message) : base(message) { }
        public TSMuxerException(string format, params object[] args) : base(string.Format(format, args)) { }
        public TSMuxerException(string message, Exception innerException) : base(message, innerException) { }
        public TSMuxerException(string format, Exception innerException, params object[] args) : base(string.Format(format, args), innerException) { }
        protected TSMuxerException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
