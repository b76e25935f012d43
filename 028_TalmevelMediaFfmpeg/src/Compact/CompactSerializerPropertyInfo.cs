/*
 * Collects reflection data for one property: its JsonProperty attribute, its CompactConverter
 * attribute and a converter object built from that attribute. Create is the only code here that
 * fills the public fields. A field stays null when its attribute is absent.
 */
using System.Reflection;
using Newtonsoft.Json;
using Talmevel.Common;

namespace Talmevel.Media.Ffmpeg.Compact
{
    public class CompactSerializerPropertyInfo
    {
        public PropertyInfo PropertyInfo;
        public JsonPropertyAttribute JsonPropertyAttribute;

        public CompactConverterAttribute CompactConverterAttribute;
        public object CompactConverter;

        public static CompactSerializerPropertyInfo Create(PropertyInfo propertyInfo)
        {
            ChkArg.IsNotNull(propertyInfo, nameof(propertyInfo));

            var info = new CompactSerializerPropertyInfo();
            info.PropertyInfo = propertyInfo;

            // Inherited attributes count too. If there are several, only the first is used.
            var jsonPropertyAttributes = propertyInfo.GetCustomAttributes(typeof(JsonPropertyAttribute), true);
            if (jsonPropertyAttributes != null && jsonPropertyAttributes.Length > 0)
            {
                info.JsonPropertyAttribute = (JsonPropertyAttribute)jsonPropertyAttributes[0];
            }

            var compactConverterAttributes = propertyInfo.GetCustomAttributes(typeof(CompactConverterAttribute), true);
            if (compactConverterAttributes != null && compactConverterAttributes.Length > 0)
            {
                info.CompactConverterAttribute = (CompactConverterAttribute)compactConverterAttributes[0];

                // CreateInstance is generic, so it is closed over the property's type. For
                // example, an int property calls CreateInstance<int>. ConverterParameters becomes
                // its argument list and must match that method's parameters.
                var method = typeof(CompactConverterAttribute).GetMethod(nameof(CompactConverterAttribute.CreateInstance));
                var constructed = method.MakeGenericMethod(propertyInfo.PropertyType);
                info.CompactConverter = constructed.Invoke(
                    info.CompactConverterAttribute,
                    info.CompactConverterAttribute.ConverterParameters);
            }

            return info;
        }
    }
}
