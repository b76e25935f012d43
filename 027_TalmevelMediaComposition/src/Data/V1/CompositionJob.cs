using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Composition.Data.V1;
using Talmevel.Media.Composition.NativeApi;
using Talmevel.Media.Composition.NativeJob;
using Talmevel.Media.Error;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Talmevel.Numerics.Long1;

namespace Talmevel.Media.Composition.Data.V1
{
    /// <summary>
    /// The complete specification of the input sources, the timeline, and the encoding targets.
    /// 
    /// XML Version 1.0.0, refer to SampleJob.xml.  
    /// Versions may be parsed by a different DLL, and also may be converted on the fly in case of minor variances.
    /// </summary>
    [Serializable]
    public class CompositionJob
    {
        public static readonly string CurrentSchemaVersion = "1.0.0";

        public List<ContainerTarget> Containers;

        public List<EncodingTarget> Encodings;

        /// <summary>
        /// Whether to perform colorimetry conversions on the GES timeline
        /// </summary>
        public bool EnforceColorimetryOnGesTimeline;

        public Timeline Timeline;

        public string Version = CurrentSchemaVersion;

        public CompositionJob()
        {

        }

        public CompositionJob(List<ContainerTarget> containers, List<EncodingTarget> encodings, Timeline timeline)
        {
            Containers = containers;
            Encodings = encodings;
            Timeline = timeline;
        }

        public static CompositionJob FromXml(string xml)
        {
            CompositionJob result = null;
            var serializer = new XmlSerializer(typeof(CompositionJob));

            using (StringReader inputReader = new StringReader(xml))
            {
                result = (CompositionJob)serializer.Deserialize(inputReader);
            }

            return result;
        }

        public static CompositionJob FromXmlFile(string filename)
        {
            CompositionJob result = null;
            
            var serializer = new XmlSerializer(typeof(CompositionJob));
            using (var reader = new StreamReader(filename))
            {
                result = (CompositionJob)serializer.Deserialize(reader);
            }

            return result;
        }

        /// <summary>
        /// Save the output of the composition job into a folder.
        /// </summary>
        /// <param name="folder"></param>
        public void SaveOutputs(string folder)
        {
            Directory.CreateDirectory(folder);

            foreach (var container in Containers)
            {
                var outputName = Path.Combine(folder, Path.GetFileName(container.Filename));
                File.Copy(container.Filename, outputName, true);
            }
        }

        /// <summary>
        /// Save the entire job and all the inputs into a folder.
        /// </summary>
        /// <param name="folder"></param>
        public void SaveWithInputs(string folder)
        {
            var priors = new List<string>();
            try
            {
                foreach (var source in Timeline.Sources)
                {
                    priors.Add(source.FileName);
                    // For the saved file, each source path is cut to its parent folder name plus
                    // the file name. This matches the layout of the copies made below.
                    source.FileName = Path.Combine(Path.GetFileName(Path.GetDirectoryName(source.FileName)), Path.GetFileName(source.FileName));
                }
                ToXmlFile(Path.Combine(folder, "job.xml"));
            }
            finally
            {
                // The original paths are put back even when writing fails, so the job in memory is
                // left unchanged.
                for(int i=0; i < priors.Count; ++i)
                {
                    Timeline.Sources[i].FileName = priors[i];
                }
            }

            foreach (var source in Timeline.Sources)
            {
                // Two sources with the same parent folder name and file name go to the same spot,
                // and the later copy overwrites the earlier one.
                var inputFolder = Path.Combine(folder, Path.GetFileName(Path.GetDirectoryName(source.FileName)));
                Directory.CreateDirectory(inputFolder);
                var inputFile = Path.Combine(inputFolder, Path.GetFileName(source.FileName));
                File.Copy(source.FileName, inputFile, true);
            }
        }

        /// <summary>
        /// Start this job with the default timeout specified.
        /// </summary>
        public JobManager Start()
        {
            var xml = this.ToXml();
            UInt64 jobHandle;
            PanErr err = NativeApi.NativeJob.StartComposition(out jobHandle, xml);

            if (err != PanErr.kNoError)
            {
                throw new Exception(String.Format("Got error code \"{0}\" while trying to start job.", err));
            }

            // The handle is passed to the job manager along with a time limit taken from the
            // timeline duration.
            return new JobManager(jobHandle, UpperTimeLimit);
        }

        public string ToXml()
        {
            string result = null;
            var serializer = new XmlSerializer(typeof(CompositionJob));
            var settings = new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false)
            };
            using (var stringStream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stringStream, settings))
                {
                    serializer.Serialize(writer, this);
                    writer.Flush();
                }

                result = Encoding.UTF8.GetString(stringStream.ToArray());
            }
            return result;
        }

        public void ToXmlFile(string filename)
        {
            var fileInfo = new FileInfo(filename);
            fileInfo.Directory.Create();
            var serializer = new XmlSerializer(typeof(CompositionJob));
            using (var writer = new StreamWriter(filename))
            {
                serializer.Serialize(writer, this);
            }
        }

        public TimeSpan UpperTimeLimit
        {
            get
            {
                var result = TimeSpan.Zero;
                if (Timeline != null)
                {
                    // The limit is 30 seconds plus 2e-8 seconds for each duration unit. If the
                    // units are nanoseconds, that comes to 20 seconds for every second of media,
                    // so one hour of media gets 72030 seconds.
                    result = TimeSpan.FromSeconds(30 + 2.0E-8 * Timeline.Duration);
                    // The limit is capped at int.MaxValue milliseconds, about 24.8 days, so it can
                    // still be given as a millisecond count that fits in an int.
                    if (result.TotalMilliseconds > int.MaxValue)
                    {
                        result = TimeSpan.FromMilliseconds(int.MaxValue);
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// A higher level validation on the full contents of the media composition job.  Basically
        /// these are requirements on the correctness assuptions on which the use of the library are made.
        /// 
        /// The expectation of this step is that is is performed by at least one layer of C# code above this one 
        /// before the composition engine performs the task of turning specification into action.
        /// </summary>
        public void Validate()
        {
            // Validate Containers
            if (Containers == null || Containers.Count == 0)
            {
                throw new System.InvalidOperationException("No containers were defined.");
            }

            // Validate Encodings
            bool encoderHasAudio = false;
            bool encoderHasVideo = false;

            if (Encodings == null || Encodings.Count == 0)
            {
                throw new System.InvalidOperationException("No encodings were defined.");
            }

            foreach (var encoder in Encodings)
            {
                if (encoder.Audio != null) encoderHasAudio = true;
                if (encoder.Video != null) encoderHasVideo = true;
            }

            // Validate Timeline
            if (Timeline == null)
            {
                throw new System.InvalidOperationException("No timeline was defined.");
            }

            if (Timeline.CanvasSize == null)
            {
                throw new System.InvalidOperationException("The timeline had no canvas size.");
            }

            if (Timeline.Layers == null || Timeline.Layers.Count == 0)
            {
                throw new System.InvalidOperationException("The timeline had no layers.");
            }

            // Validate Layers and Clips
            bool timelineHasAudio = false;
            bool timelineHasVideo = false;

            // The range grows to cover every clip destination in every layer, so the timeline
            // duration can be checked against it.
            var clipTimeRange = new Range();

            for (int layerIndex = 0; layerIndex < Timeline.Layers.Count; ++layerIndex)
            {
                var layer = Timeline.Layers[layerIndex];
                if (layer.Clips == null || layer.Clips.Count == 0)
                {
                    throw new System.InvalidOperationException(String.Format("Layer {0} had no clips.", layerIndex));
                }

                for (int clipIndex = 0; clipIndex < layer.Clips.Count; ++clipIndex )
                {
                    var clip = layer.Clips[clipIndex];

                    if (clip.HasAudio)
                    {
                        timelineHasAudio = true;
                    }

                    if (clip.IsImage || clip.HasVideo)
                    {
                        timelineHasVideo = true;
                    }

                    // Enforce time projections on all clips
                    if (clip.TimeProjection == null)
                    {
                        throw new System.InvalidOperationException(String.Format("Clip [{0}][{1}] had no time projection.", layerIndex, clipIndex));
                    }
                    if (clip.TimeProjection.Destination == null)
                    {
                        throw new System.InvalidOperationException(String.Format("Clip [{0}][{1}] had a time projection with no destination.", layerIndex, clipIndex));
                    }

                    var destinationRange = clip.TimeProjection.Destination;
                    clipTimeRange.Include(destinationRange.Begin);
                    clipTimeRange.Include(destinationRange.End);

                    if (destinationRange.End < destinationRange.Begin)
                    {
                        throw new System.InvalidOperationException(String.Format("Clip [{0}][{1}] had a time projection with a destination that ended before it began.", layerIndex, clipIndex));
                    }

                    if (clip.TimeProjection.Source != null)
                    {
                        // A source range must be exactly as long as its destination range, so no
                        // clip may speed up or slow down playback.
                        if (destinationRange.Duration != clip.TimeProjection.Source.Duration)
                        {
                            throw new System.InvalidOperationException(String.Format("Clip [{0}][{1}] had time dilation.", layerIndex, clipIndex));
                        }
                    }
                }
            }
            
            // ENFORCE:  If the timeline has a type of content, there must be a compatible encoding target
            if (timelineHasAudio != encoderHasAudio)
            {
                if (timelineHasAudio)
                {
                    throw new System.InvalidOperationException("There is audio content but no audio encoding target.");
                }
                else
                {
                    throw new System.InvalidOperationException("There is an audio encoding target but no audio content.");
                }                
            }

            if (timelineHasVideo != encoderHasVideo)
            {
                if (timelineHasVideo)
                {
                    throw new System.InvalidOperationException("There is video content but no video encoding target.");
                }
                else
                {
                    throw new System.InvalidOperationException("There is an video encoding target but no video content.");
                }
            }

            // ENFORCE:  Collectively, the layers speak about a range of times.  The duration of the timeline should not exceed this span, and probably
            // should equal it.
            if (clipTimeRange.Span > Timeline.Duration)
            {
                throw new System.InvalidOperationException($"The timeline duration was {Timeline.Duration} but the " +
                    $" duration of all clips was greater ({clipTimeRange.Span})");
            }

            // ENFORCE:  No clip in a layer overlaps in time with any clip in that layer.
            if (Timeline.CheckForTemporalOverlap())
            {
                throw new System.InvalidOperationException(
                    "The timeline has at least one layer with overlapping clips.");
            }
        }
    }
}
