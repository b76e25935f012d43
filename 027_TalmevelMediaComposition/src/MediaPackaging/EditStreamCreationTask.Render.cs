namespace Talmevel.Media.Composition.MediaPackaging
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading;

	using Talmevel.Common;
	using Talmevel.Log.Common;
	using Talmevel.Shared;
	using Talmevel.Shared.Locations;
	using Talmevel.Shared.Media.ProgressTracking;
	using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

	/// <summary>
	/// The render half of the edit stream task: the stream's media, encoded when it cannot be fast-pathed, is remuxed into
	/// the stream's edit file (an MP4, or an HLS folder) in the session folder of the output scratch.
	/// </summary>
	public partial class EditStreamCreationTask
	{
		/// <summary>
		/// Renders the primary stream's edit file from its audio and video.
		/// </summary>
		protected void RunPrimaryStreamRender()
		{
			List<MediaFile> sources = this.encodeIsRequired
				? CompleteEncodeProgress(EncodePrimaryStream(EditTempFolder()))
				: FastPathSources(this.audioSource, this.videoSource);
			RenderEditStream(sources, FileLocations.PrimaryStreamEditFilename(this.mediaStream.Id, this.mediaPackagerTask.EditStreamType));
		}

		/// <summary>
		/// Renders a secondary stream's edit file from its video; an HLS edit stream gets the bitrate ladder.
		/// </summary>
		protected void RunSecondaryStream()
		{
			bool multiBitrate = this.mediaPackagerTask.EditStreamType == MediaFileType.hls;
			List<MediaFile> sources = this.encodeIsRequired
				? CompleteEncodeProgress(EncodeSecondaryStream(EditTempFolder(), multiBitrate))
				: FastPathSources(null, this.videoSource);
			EnsureUniqueVideoBitrates(sources);
			RenderEditStream(sources, FileLocations.SecondaryStreamEditFilename(this.mediaStream.Id, this.mediaStream.Name,
				MediaTypesHelper.Convert(this.mediaStream.ViewerMediaFileContainerType), this.mediaPackagerTask.EditStreamType));
		}

		/// <summary>
		/// The encode leaves its detection step (a tracker for a primary stream, an empty node for a secondary one) to be
		/// completed once the encoded files come back detected.
		/// </summary>
		private List<MediaFile> CompleteEncodeProgress(List<MediaFile> encoded)
		{
			foreach (ITaskProgress step in this.progressEncode.Children)
			{
				(step as ProgressTracker)?.MarkAsComplete();
				if (step is ProgressNode node && node.Children.IsEmpty)
				{
					node.CreateTracker().MarkAsComplete();
				}
			}
			return encoded;
		}

		private string EditTempFolder()
		{
			return Path.Combine(this.outputScratch.Path, "edit", this.mediaStream.Id.ToString());
		}

		/// <summary>
		/// The stream's own files, remuxed out of the raw-sample format where they are in it.
		/// </summary>
		private List<MediaFile> FastPathSources(MediaFile audio, MediaFile video)
		{
			var sources = new List<MediaFile>();
			foreach (MediaFile source in new[] { video, audio }.Where(mf => mf != null).Distinct())
			{
				sources.Add(source.ContainerType == ContainerType.RAWSAMPLE ? this.panrRemuxTaskRegistry.GetRemuxTask(source).Result : source);
			}
			return sources;
		}

		/// <summary>
		/// Remuxes the sources into the edit file (relative to the session folder) and publishes it; no file name means the
		/// task asks for no edit stream of this kind.
		/// </summary>
		private void RenderEditStream(List<MediaFile> sources, string editFile)
		{
			if (editFile == null || sources.Count == 0)
			{
				this.progressRemux?.CreateTracker().MarkAsComplete();
				return;
			}

			string sessionFolder = Path.Combine(this.outputScratch.Path, this.mediaStream.SessionId.ToString());
			if (this.mediaPackagerTask.EditStreamType == MediaFileType.hls)
			{
				string hlsFolder = Path.Combine(sessionFolder, Path.GetDirectoryName(editFile));
				this.mediaEngine.RemuxFilesToHls(this.progressRemux, sources, hlsFolder, omitAudio: false, CancellationToken.None,
					this.mediaPackagerTask.UseFfmpegForHlsRemux, new LoggingContext { SessionPublicId = this.mediaStream.SessionId }, this.mediaPackagerTask.UseFragmentedHls);
				lock (this.publishableWebFiles)
				{
					this.publishableWebFiles.AddRange(Directory.EnumerateFiles(hlsFolder, "*", SearchOption.AllDirectories));
				}
			}
			else
			{
				// One audio and one video file go into the MP4: the highest video bitrate where there are several.
				var mp4Sources = sources.Where(mf => mf.HasAudio && !mf.HasVideo).Take(1)
					.Concat(sources.Where(mf => mf.HasVideo).OrderByDescending(mf => mf.VideoContents[0].Bitrate ?? 0).Take(1))
					.ToList();
				string destFile = Path.Combine(sessionFolder, editFile);
				this.mediaEngine.RemuxFiles(this.progressRemux?.CreateTracker(), mp4Sources, destFile, omitAudio: false, omitVideo: false, CancellationToken.None);
				lock (this.publishableWebFiles)
				{
					this.publishableWebFiles.Add(destFile);
				}
			}
		}
	}
}
