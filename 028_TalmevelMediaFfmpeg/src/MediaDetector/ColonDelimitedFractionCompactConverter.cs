using Talmevel.Numerics.Long1;
using Talmevel.Media.Ffmpeg.Compact;
using Talmevel.Log.Application;
using System;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// ffprobe returns some values as colon delimited fractions e.g. '25:1'.
    /// This converter class let's CompactParser know how to parse and serialize these values.
    /// </summary>    
    public class ColonDelimitedFractionCompactConverter : ICompactConverter<Fraction>
    {

        public Fraction CompactDeserialize(string unparsed)
        {
            Fraction result = null;
            // The Length check comes first, so a null string would throw here rather than reach
            // the parser.
            if(unparsed.Length>0 && !CompactParser.IsIdiomaticNull(unparsed))
            {
                try
                {
                    // Example: "25:1" gives 25/1; a value that fails to parse is logged and gives
                    // null instead of throwing.
                    result = Fraction.Parse(unparsed, ':');
                }
                catch(Exception e)
                {
                    ApplicationLogger.LogSafe(EventDefinition.Ffprobe_FailedToParseColonDelimitedFraction, unparsed, e);
                }
                
            }

            return result;
        }

        public string CompactSerialize(Fraction instance)
        {
            string result = null;
            if(instance !=null)
            {
                // Written back in the same colon form, so "25:1" round-trips unchanged; a null
                // instance gives null.
                return $"{instance.Numerator}:{instance.Denominator}";
            }

            return result;
        }
    }
}
