/*
 * Deserialized team entry holding its name, its description and an id parsed as a Guid.
 */
using System;
using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    public class TeamsGroup
    {
        public string displayName { get; set; }

        public string description { get; set; }

        public Guid id { get; set; }
    }
}
