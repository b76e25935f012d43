/*
 * Serializable base carrying a stream's key-frame presentation timestamps, shared by the audio and
 * video subclasses.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Common.Media.ObjectModel
{
  [DataContract]
  [Serializable]
  public class NonPersistedMediaInfo
  {
    /// <summary>
    /// The list starts as null until it is set.
    /// </summary>
    [DataMember]
    public List<TimeSpan> KeyFramePts { get; set; }
  }
}
