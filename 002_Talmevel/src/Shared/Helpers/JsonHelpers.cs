using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Talmevel.Shared.Helpers
{
    /// <summary> Provides JSON serialization via WCF's DataContractJsonSerializer </summary>
    public class JsonHelpers
    {
        /// <summary>
        /// Converts an object into a JSON-encoded string. This will serialize the declared type of the object, but if it is null,
        /// it will return null.
        /// </summary>
        /// <remarks>
        /// Out of the box, dates get serialized in this weird backslash strange format non-standard format. If you call this method 
        /// with useReadableDates = true, it will wrap the object rather than the declared type of the object, and produce ISO-8601 dates
        /// </remarks>
        /// <param name="objectToSerialize">The object to serialize to JSON</param>
        /// <param name="useReadableDates">True if DateTimes/DateTimeOffsets will intentionally be wrapped in an wrapper object. 
        ///     This will serialize DateTimes as ISO-8601 but will also wrap objects for serialization.</param>
        /// <returns>The JSON-string or the string "null" if the input is declared as being null.</returns>
        public static string SerializeToJsonString(object objectToSerialize, bool useReadableDates = false)
        {
            // The JSON literal "null" is returned, not a C# null.
            if (objectToSerialize == null)
            {
                return "null";
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Only a value that is itself a DateTime or DateTimeOffset is converted; dates
                // nested inside other objects are serialized normally.
                var toSerialize = useReadableDates ? ConvertDateTimeToString(objectToSerialize) : objectToSerialize;
                // The serializer is built for the runtime type, so members of a derived type are
                // written.
                new DataContractJsonSerializer(toSerialize.GetType()).WriteObject(memoryStream, toSerialize);

                // The stream is rewound before reading, and StreamReader's default UTF-8 matches
                // the serializer's UTF-8 output.
                memoryStream.Position = 0;
                using (StreamReader streamReader = new StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Converts a dictionary of values into a JSON-string where the property of the outer object is the key of the
        /// dictionary, and the value of the object is the value of the dictionary.
        /// </summary>
        /// <param name="keyValues">The dictionary of values to serialize.</param>
        /// <returns></returns>
        public static string SerializePropertiesToJsonString(Dictionary<string, object> keyValues, bool useReadableDates = false)
        {
            if (keyValues == null)
            {
                return "null";
            }

            string json = string.Empty;

            foreach (var item in keyValues)
            {
                // A comma is added only between entries, so an empty dictionary gives "{}".
                if (json != string.Empty)
                {
                    json += ",";
                }
                var toSerialize = useReadableDates ? ConvertDateTimeToString(item.Value) : item.Value;
                // The value is already converted; converting it again inside SerializeToJsonString
                // leaves a string unchanged. For example, {"a":1,"b":"x"}.
                json += string.Format("\"{0}\":{1}", item.Key, SerializeToJsonString(toSerialize, useReadableDates));
            }

            return "{" + json + "}";
        }

        /// <summary> Deserializes a JSON-encoded string as the specified object. </summary>
        /// <remarks> This is a powerful operation, allows interpretation of data as any class in the project </remarks>
        /// <typeparam name="T"> The type of object you're expecting the JSON string to represent </typeparam>
        /// <param name="jsonString"> The string to deserialize </param>
        /// <returns> An object representation of the JSON string </returns>
        public static T Deserialize<T>(string jsonString)
        {
            // Encoding.Unicode is UTF-16LE, which the JSON reader detects from the bytes. A null
            // jsonString throws in GetBytes.
            using (MemoryStream memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(jsonString)))
            {
                DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(T));
                return (T)deserializer.ReadObject(memoryStream);
            }
        }

        /// <summary>Converts all DateTime/DateTimeOffset to an ISO-8601 representation wrapped in a string</summary>
        /// <param name="value"> The value to convert </param>
        /// <returns> An object copy of the input with all DateTime/DateTimeOffset as ISO-8601 dates in strings </returns>
        private static object ConvertDateTimeToString(object value)
        {
            object target = value;
            if (value != null)
            {
                if (value is DateTime)
                {
                    // The "o" round-trip format keeps full precision and the Kind or offset, and
                    // the result is serialized as an ordinary JSON string.
                    target = ((DateTime)value).ToString("o");
                }
                else if (value is DateTimeOffset)
                {
                    target = ((DateTimeOffset)value).ToString("o");
                }
            }
            return target;
        }
    }
}
