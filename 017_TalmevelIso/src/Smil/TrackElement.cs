/*
 * Wraps a SMIL video or audio element whose bitrate is kept in two places: a systemBitrate
 * attribute and a matching param child. TrackType is derived from the element name. The param
 * helpers find a param child by its name attribute and create it on first write.
 */
using System;
using System.Xml.Linq;
using System.Linq;

namespace Talmevel.Iso.Smil
{
    public enum TrackType
    {
        Video,
        Audio
    }

    public class TrackElement : XElement
    {
        /// <summary>
        /// These names carry the SMIL 2.0 namespace, so elements without that namespace are not
        /// matched as tracks or params.
        /// </summary>
        public static readonly XName videoName = (XName)"{http://www.w3.org/2001/SMIL20/Language}video";
        public static readonly XName audioName = (XName)"{http://www.w3.org/2001/SMIL20/Language}audio";
        public static readonly XName paramName = (XName)"{http://www.w3.org/2001/SMIL20/Language}param";
        public static readonly string systemBitrateName = "systemBitrate";

        public TrackElement(XElement other)
            : base(other)
        {
        }
        public TrackElement(XName elementName, long bitrate)
            : base(elementName)
        {
            Bitrate = bitrate;
        }
        public string SourceFile
        {
            get
            {
                // Throws NullReferenceException when the element has no src attribute.
                return Attribute((XName)"src").Value;
            }
        }
        public TrackType TrackType
        {
            get
            {
                if (Name == videoName)
                    return TrackType.Video;
                else if (Name == audioName)
                {
                    return TrackType.Audio;
                }
                else
                {
                    throw new InvalidOperationException("invalid track type");
                }
            }
        }
        public long Bitrate
        {
            get
            {
                // Reads only the attribute, not the param. A missing attribute throws, and a
                // non-numeric value makes long.Parse fail.
                return long.Parse(Attribute((XName)systemBitrateName).Value);
            }
            set
            {
                // Writes the attribute and then the param so both hold the same text. Setting
                // 500000 gives systemBitrate="500000" plus a param named systemBitrate with value
                // "500000".
                SetAttributeValue((XName)systemBitrateName, value.ToString());
                SetParam(systemBitrateName, value.ToString());
            }
        }

        XElement GetParamElement(string settingName)
        {
            var settingElements =
                Elements(paramName).Where(element => element.Attribute((XName)"name").Value == settingName);
            // When several params share a name, only the first one is read or updated.
            return settingElements.FirstOrDefault<XElement>();
        }

        public string GetParam(string paramName)
        {
            var settingElement = GetParamElement(paramName);
            if (settingElement == null)
            {
                // A missing param reads as an empty string, not null.
                return string.Empty;
            }
            return settingElement.Attribute((XName)"value").Value;
        }

        public void SetParam(string paramName, string value)
        {
            var settingElement = GetParamElement(paramName);
            if (settingElement == null)
            {
                // New params get valuetype "data" and are appended after the existing children.
                settingElement = new XElement(TrackElement.paramName);
                settingElement.SetAttributeValue((XName)"name", paramName);
                settingElement.SetAttributeValue((XName)"valuetype", "data");
                Add(settingElement);
            }
            settingElement.SetAttributeValue((XName)"value", value);
        }
    }
}
