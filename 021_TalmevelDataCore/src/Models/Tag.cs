/*
 * Tag models at growing levels of detail. IdTag holds only an id; Tag adds content and a usage
 * count; FullyQualifiedTag adds the creator and dates, with MostRecentUseDate null when none is
 * given. Each constructor passes shared values to its base, and these properties are read-only
 * after construction. TagCreateData and TagUpdateData are mutable inputs, the update form adding
 * the tag id.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data.Public;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class IdTag : ITag
    {
        [DataMember]
        public Guid Id { get; private set; }

        public IdTag(Guid id)
        {
            this.Id = id;
        }
    }

    [DataContract]
    public class Tag : IdTag
    {
        /// <summary>
        /// Limits for callers: content length up to 32 and search queries of length at least 1; no
        /// constructor here checks them.
        /// </summary>
        public static readonly int MaxTagContentLength = 32;
        public static readonly int MinTagSearchQueryLength = 1;

        [DataMember]
        public string Content { get; private set; }

        [DataMember]
        public long UsageCount { get; private set; }

        public Tag(Guid id, string content, long usageCount)
            : base(id)
        {
            this.Content = content;
            this.UsageCount = usageCount;
        }
    }

    public class FullyQualifiedTag : Tag
    {
        public Guid CreatorUserId { get; private set; }
        public string CreatorUserName { get; private set; }

        public DateTime CreateDate { get; private set; }
        public DateTime? MostRecentUseDate { get; private set; }

        public FullyQualifiedTag(Guid id, string content, long usageCount, Guid creatorUserId, string creatorUserName, DateTime createDate, DateTime? mostRecentUseDate)
            : base(id, content, usageCount)
        {
            this.CreatorUserId = creatorUserId;
            this.CreatorUserName = creatorUserName;
            this.CreateDate = createDate;
            this.MostRecentUseDate = mostRecentUseDate;
        }
    }

    public class TagCreateData
    {
        public string Content { get; set; }

        public TagCreateData(string content)
        {
            this.Content = content;
        }
    }

    public class TagUpdateData : TagCreateData
    {
        public Guid Id { get; set; }

        public TagUpdateData(Guid id, string content) : base(content)
        {
            this.Id = id;
        }
    }
}
