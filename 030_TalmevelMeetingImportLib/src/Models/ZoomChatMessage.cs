using System;
using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// One chat or Q&amp;A message. TimeOffset is its position relative to the recording.
    /// </summary>
    public class ZoomChatMessage
    {
        public DateTime CreationTime { get; set; }
        
        public TimeSpan TimeOffset { get; set; }

        /// <summary>
        /// The user who sent the message.
        /// </summary>
        public string UserName { get; set; }

        public String Message { get; set; }
    }
}
