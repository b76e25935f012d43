/*
 * Classifies a file extension into a ContainerType by ordinal, case-insensitive comparison against
 * fixed extension lists, and falls back to Other for anything unlisted.
 */
using System;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Common.Media.ObjectModel
{
  public static class ContainerTypeHelper
  {
    /// <summary>
    /// Expects the extension with its leading dot, as Path.GetExtension returns it; "mp4" without
    /// the dot yields Other, while ".MP4" yields MP4.
    /// </summary>
    public static ContainerType GetContainerTypeFromExtension(string extension)
    {
      // This WMV default is overwritten by every branch below, including the final else, so it
      // never reaches the caller on its own.
      ContainerType ret = ContainerType.WMV;
      // String.Compare treats null as less than any string, so a null extension matches no branch
      // and ends as Other rather than throwing.
      if ((String.Compare(extension, ".asf", StringComparison.OrdinalIgnoreCase) == 0) ||
          (String.Compare(extension, ".wmv", StringComparison.OrdinalIgnoreCase) == 0) ||
          (String.Compare(extension, ".wma", StringComparison.OrdinalIgnoreCase) == 0))
      {
        ret = ContainerType.WMV;
      }
      else if ((String.Compare(extension, ".isma", StringComparison.OrdinalIgnoreCase) == 0) ||
               (String.Compare(extension, ".ismv", StringComparison.OrdinalIgnoreCase) == 0))
      {
        ret = ContainerType.ISM;
      }
      else if (String.Compare(extension, ".mp3", StringComparison.OrdinalIgnoreCase) == 0)
      {
        ret = ContainerType.MP3;
      }
      else if ((String.Compare(extension, ".mp4", StringComparison.OrdinalIgnoreCase) == 0) ||
              (String.Compare(extension, ".m4v", StringComparison.OrdinalIgnoreCase) == 0) ||
              (String.Compare(extension, ".m4a", StringComparison.OrdinalIgnoreCase) == 0))
      {
        // Audio-only ".m4a" also lands here, so the result says nothing about whether the file has
        // video.
        ret = ContainerType.MP4;
      }
      else if ((String.Compare(extension, ".panrv", StringComparison.OrdinalIgnoreCase) == 0) ||
               (String.Compare(extension, ".panra", StringComparison.OrdinalIgnoreCase) == 0))
      {
        ret = ContainerType.RAWSAMPLE;
      }
      else if (String.Compare(extension, ".mov", StringComparison.OrdinalIgnoreCase) == 0)
      {
        ret = ContainerType.MOV;
      }
      else if (String.Compare(extension, ".avi", StringComparison.OrdinalIgnoreCase) == 0)
      {
        ret = ContainerType.AVI;
      }
      else if (String.Compare(extension, ".webm", StringComparison.OrdinalIgnoreCase) == 0)
      {
        ret = ContainerType.WEBM;
      }
      else if ((String.Compare(extension, ".mkv", StringComparison.OrdinalIgnoreCase) == 0) ||
              (String.Compare(extension, ".mk3d", StringComparison.OrdinalIgnoreCase) == 0) ||
              (String.Compare(extension, ".mka", StringComparison.OrdinalIgnoreCase) == 0) ||
              (String.Compare(extension, ".mks", StringComparison.OrdinalIgnoreCase) == 0))
      {
        // Four Matroska extensions share one result: ".mka" and ".mks" give MKV just as ".mkv"
        // does.
        ret = ContainerType.MKV;
      }
      else if (String.Compare(extension, ".log", StringComparison.OrdinalIgnoreCase) == 0)
      {
        ret = ContainerType.LogFile;
      }
      else
      {
        // Unknown extensions, an empty string and null all end here.
        ret = ContainerType.Other;
      }
      return ret;
    }
  }
}
