using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1
{
    /// <summary>
    /// Model classes for the Talmevel Object Model.
    /// </summary>
    public static class TalmevelObjects
    {
        /// <summary>
        /// Gets the known serialization types.
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider)
        {
            // The provider argument is ignored, so every caller gets the same array, built once by
            // the static constructor.
            return KnownSerializationTypes;
        }

        /// <summary>
        /// Gets the types of the assembly that can be loaded: under Mono the types that derive from WPF's cannot be
        /// (WPF is absent there); the rest still are. Under Mono, IsAssignableFrom throws on those that have a field
        /// of such a type; IsSubclassOf, which only walks the base types, does not.
        /// </summary>
        public static Type[] GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null).ToArray();
            }
        }

        /// <summary>
        /// Parameters for constructors.
        /// </summary>
        public static Dictionary<Type, TalmevelObjectParameters> ConstructorParameters { get; private set; }

        /// <summary>
        /// Known serialization types.
        /// </summary>
        public static Type[] KnownSerializationTypes { get; private set; }

        /// <summary>
        /// Static constructor that initializes the known Talmevel objects.
        /// </summary>
        static TalmevelObjects()
        {
            Type[] assemblyTypes = GetLoadableTypes(Assembly.GetExecutingAssembly());

            // Collection of Talmevel object parameters.
            var talmevelObjects = (from a in (from type in assemblyTypes
                                             select new { type, talmevelObjectAttribute = type.GetCustomAttributes(typeof(TalmevelObjectAttribute), true).Cast<TalmevelObjectAttribute>().FirstOrDefault() })
                                  where a.talmevelObjectAttribute != null
                                  select new
                                  {
                                      // Each attributed type is kept with its volatile properties,
                                      // including non-public ones, so inherited and hidden tracked
                                      // members also yield serialization types.
                                      a,
                                      volatileMembers = from property in a.type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                                        select new { property, volatileAttribute = property.GetCustomAttributes(typeof(VolatileAttribute), true).Cast<VolatileAttribute>().FirstOrDefault() }
                                                            into b
                                                            where b.volatileAttribute != null
                                                            select TalmevelObjectParameters.VolatileMemberParameters.Create(b.volatileAttribute, b.property.PropertyType)
                                  }
                                     into c
                                     select new { TalmevelObjectType = c.a.talmevelObjectAttribute.Type, Type = c.a.type, VolatileMembers = c.volatileMembers }).ToArray();

            // Generate the dictionary of constructor parameters.
            ConstructorParameters = talmevelObjects.ToDictionary(talmevelObject => talmevelObject.Type, talmevelObject => new TalmevelObjectParameters()
            {
                Type = talmevelObject.TalmevelObjectType,
                VolatileMembers = talmevelObject.VolatileMembers.ToArray()
            });

            // Generate the known serialization types.
            KnownSerializationTypes = (from talmevelObject in talmevelObjects
                                       from volatileMember in talmevelObject.VolatileMembers
                                       select volatileMember)
                                          .SelectMany(member => new[] { member.ComputedType, member.LazyLoadedCollectionType, member.LazyLoadedReferenceType, member.NonVolatileType, member.Type })
                                          .Where(type => type != null).Distinct().ToArray();
        }

        /// <summary>
        /// Parameters for Talmevel Object constructors.
        /// </summary>
        public class TalmevelObjectParameters
        {
            /// <summary>
            /// Type of the Talmevel Object.
            /// </summary>
            public TalmevelObjectType Type { get; set; }

            /// <summary>
            /// Volatile members of the TalmevelObject.
            /// </summary>
            public VolatileMemberParameters[] VolatileMembers { get; set; }

            /// <summary>
            /// Creates a new TalmevelObjectParameter.
            /// </summary>
            public TalmevelObjectParameters()
            {
            }

            /// <summary>
            /// Parameters for volatile members of Talmevel objects.
            /// </summary>
            public class VolatileMemberParameters
            {
                /// <summary>
                /// Computed type of the volatile member.
                /// </summary>
                public Type ComputedType { get; private set; }

                /// <summary>
                /// LazyLoadedCollection type of the volatile member.
                /// </summary>
                public Type LazyLoadedCollectionType { get; private set; }

                /// <summary>
                /// LazyLoadedReference type of the volatile member.
                /// </summary>
                public Type LazyLoadedReferenceType { get; private set; }

                /// <summary>
                /// Non-volatile type of the volatile member.
                /// </summary>
                public Type NonVolatileType { get; private set; }

                /// <summary>
                /// Volatile type of the volatile member.
                /// </summary>
                public Type Type { get; private set; }

                /// <summary>
                /// Volatile Attribute
                /// </summary>
                public VolatileAttribute VolatileAttribute { get; private set; }

                /// <summary>
                /// Create a new volatileMemberParameter.
                /// </summary>
                public static VolatileMemberParameters Create(VolatileAttribute volatileAttribute, Type nonVolatileType)
                {
                    // Any of these can stay null; the known-types list later filters out nulls, so
                    // a member that is not a TalmevelObject adds no lazy-loaded types.
                    Type computedType = null;
                    Type lazyLoadedCollectionType = null;
                    Type lazyLoadedReferenceType = null;
                    Type type = null;

                    // Most types are TalmevelObjects or collections, double check for whether this is a collection and then whether it is not a TalmevelObject.
                    if (typeof(System.Collections.IEnumerable).IsAssignableFrom(nonVolatileType) && nonVolatileType.IsGenericType)
                    {
                        // Collection
                        computedType = typeof(LazyLoaded.ComputedProperty<TalmevelObject>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                        // From here on the element type stands for the member, so NonVolatileType
                        // holds the element type for collections, not the collection type itself.
                        nonVolatileType = nonVolatileType.GetGenericArguments().First();

                        // Only collections of TalmevelObject get lazy-loaded wrappers, because
                        // LazyLoadedCollection and LazyLoadedReference constrain their argument to
                        // TalmevelObject.
                        if (typeof(TalmevelObject).IsAssignableFrom(nonVolatileType))
                        {
                            // Both a collection and a single-reference wrapper are registered for
                            // the element type, so either shape can be deserialized.
                            lazyLoadedCollectionType = typeof(LazyLoaded.LazyLoadedCollection<TalmevelObject>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                            lazyLoadedReferenceType = typeof(LazyLoaded.LazyLoadedReference<TalmevelObject>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                        }

                        // For a List<Comment> member this gives VolatileCollection<Comment>, while
                        // ComputedType above stays ComputedProperty<List<Comment>>.
                        type = typeof(Volatile.VolatileCollection<TalmevelObject>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                    }
                    else
                    {
                        // Non-Volatile, non-IEnumerable type - Just check for TalmevelObjects
                        if (typeof(TalmevelObject).IsAssignableFrom(nonVolatileType))
                        {
                            // A single TalmevelObject member also registers the collection wrapper
                            // of its own type.
                            lazyLoadedCollectionType = typeof(LazyLoaded.LazyLoadedCollection<TalmevelObject>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                            lazyLoadedReferenceType = typeof(LazyLoaded.LazyLoadedReference<TalmevelObject>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                        }

                        // ComputedType and Type wrap the property type itself, for example
                        // VolatileProperty<string> for a string member.
                        computedType = typeof(LazyLoaded.ComputedProperty<TalmevelObject>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                        type = typeof(Volatile.VolatileProperty<object>).GetGenericTypeDefinition().MakeGenericType(nonVolatileType);
                    }

                    // The attribute is carried along so later consumers can read its property name
                    // and related settings.
                    return new VolatileMemberParameters()
                    {
                        ComputedType = computedType,
                        LazyLoadedCollectionType = lazyLoadedCollectionType,
                        LazyLoadedReferenceType = lazyLoadedReferenceType,
                        NonVolatileType = nonVolatileType,
                        Type = type,
                        VolatileAttribute = volatileAttribute
                    };
                }
            }
        }
    }
}
