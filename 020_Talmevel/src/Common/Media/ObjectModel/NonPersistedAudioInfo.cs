/*
 * Audio marker subclass; it adds nothing and inherits only the key-frame timestamp list.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Common.Media.ObjectModel
{
	[DataContract]
	[Serializable]
	public class NonPersistedAudioInfo : NonPersistedMediaInfo
	{
	}
}
