/*
 * Pairs a delivery ID and session name with a folder ID and folder name; lists page 100 by
 * default, 1000 at most.
 */
using System;
using NJsonSchema.Annotations;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
     /// <summary>
     /// Model class for course video
     /// </summary>
     [PagingSettings(DefaultPageSize = 100, MaxPageSize = 1000)]
     public class CourseVideo
     {
        public Guid DeliveryPublicID;

        public string SessionName;

        public Guid FolderPublicId;

        public string FolderName;
     }
}
