/*
 * Masks the string and Guid values of named top-level properties of a JObject in place. It keeps
 * two characters at each end of long values and masks every character of short ones. The field
 * set, length threshold and mask character are fixed at construction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Talmevel.Data.Core.Helpers
{
    public class JsonBowdlerizer
    {
        public JsonBowdlerizer(string[] fieldNames, int minKeepCharacters, char replacementChar)
        {
            // A threshold of at least 5 means the four kept end characters still leave at least
            // one masked character.
            if (minKeepCharacters < 5)
            {
                throw new ArgumentException("minKeepCharacters must be greater than 4");
            }
            this.minKeepCharacters = minKeepCharacters;
            this.replaceCharacter = replacementChar;

            foreach (var f in fieldNames)
            {
                this.fields.Add(f);
            }
        }

        private HashSet<string> fields = new HashSet<string>();
        private int minKeepCharacters;
        private char replaceCharacter;

        public void Bowdlerize(JObject obj)
        {
            foreach (var f in fields)
            {
                Bowdlerize(obj, f);
            }
        }

        public void Bowdlerize(JObject obj, string propName)
        {
            // Property matches only direct children, so nested objects are not searched, and a
            // name that is absent is skipped.
            var kvp = obj.Property(propName);
            if (kvp != null && kvp.Value != null)
            {
                kvp.Value = Bowdlerize(kvp.Value);
            }
        }

        public JToken Bowdlerize(JToken val)
        {
            // A Guid is masked through its text form and comes back as a string token; numbers,
            // JSON nulls and other token types pass through unchanged.
            if (val.Type == JTokenType.String || val.Type == JTokenType.Guid)
            {
                return Bowdlerize(val.ToString());
            }
            return val;
        }

        public string Bowdlerize(string val)
        {
            // With threshold 8 and '*', "abcdefgh" becomes "ab****gh", while the 7-character
            // "abcdefg" becomes "*******".
            if (val.Length >= minKeepCharacters)
            {
                var bowdlerizedString = new StringBuilder(val.Length);
                bowdlerizedString.Append(val.Substring(0, 2));
                bowdlerizedString.Append(new string(replaceCharacter, val.Length - 4));
                bowdlerizedString.Append(val.Substring(val.Length - 2));
                return bowdlerizedString.ToString();
            }
            else
            {
                return new string(replaceCharacter, val.Length);
            }
        }
    }
}
