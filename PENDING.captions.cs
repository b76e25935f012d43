// PENDING (branch captions): placeholder until s2 brings in 020's Talmevel.Shared.TalmevelSerializer;
// the lead removes this file then. Only the member that 039's XmlCaptionParser calls.
namespace Talmevel.Shared
{
    using System.IO;
    using System.Linq;
    using System.Text;

    public static class TalmevelSerializer
    {
        public static void StripInvalidXmlCharacters(Stream inputStream, Stream outputStream)
        {
            inputStream.Seek(0, SeekOrigin.Begin);
            using (var reader = new StreamReader(inputStream))
            using (var writer = new StreamWriter(outputStream, Encoding.Default, 4 * 1024, true))
            {
                writer.Write(reader.ReadToEnd().Select(ch => ch == '\x9' || ch == '\xA' || ch == '\xD'
                    || (ch >= '\x20' && ch <= '\xD7FF') || (ch >= '\xE000' && ch <= '\xFFFD') ? ch : ' ').ToArray());
            }
        }
    }
}
