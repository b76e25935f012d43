/*
 * Copies objects: DeepClone round-trips a value through BinaryFormatter in memory, and
 * MemberwiseMimic copies every instance field, public or not, from one object onto another.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talmevel.Common.Utilities
{
    public static class ObjectUtil
    {
        // http://stackoverflow.com/questions/78536/cloning-objects-in-c-sharp
        public static T DeepClone<T>(this T source)
        {
            // The check uses the static type T, so it runs before the null check and a null source
            // of a non-serializable type still throws.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type \"" + typeof(T).FullName + "\" must be serializable.", "source");
            }

            if (ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            using (Stream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        public static void MemberwiseMimic<T>(T source, T destination)
        {
            // Walks up the base type chain because GetFields with these flags does not return
            // private fields declared in base classes.
            for (Type type = typeof(T); type != null; type = type.BaseType)
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (FieldInfo fi in fields)
                {
                    fi.SetValue(destination, fi.GetValue(source));
                }
            }
        }
    }
}
