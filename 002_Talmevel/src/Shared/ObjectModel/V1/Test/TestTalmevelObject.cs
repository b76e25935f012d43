using System;
using System.Linq;
using System.Reflection;

using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Test
{
    /// <summary>
    /// A test TalmevelObject.
    /// </summary>
    [TalmevelObjectAttribute(TalmevelObjectType.TestObject)]
    public class TestTalmevelObject : TalmevelObject
    {
        /// <summary>
        /// Creates a TestTalmevelObject with the specified arguments and repeats it the specified number of times.
        /// </summary>
        public static TestTalmevelObject[] Create(int count, Guid? id = null, TalmevelObjectType type = TalmevelObjectType.Installation)
        {
                // Repeat returns the same instance count times, so every element is one shared
                // object with one id, not count distinct objects.
                return Enumerable.Repeat(
                    Create<TestTalmevelObject>(new IVolatile[]
                                {   
                                    new VolatileProperty<Guid>(TalmevelObject.PropertyNames.Id, id ?? Guid.NewGuid()), 
                                    new VolatileProperty<TalmevelObjectType>(TalmevelObject.PropertyNames.ObjectType, type)
                                }), count).ToArray();
        }

        /// <summary>
        /// Creates a new TestTalmevelObject with the specified arguments.
        /// </summary>
        public static TestTalmevelObject Create(Guid id, TalmevelObjectType type)
        {
            // Only Id and ObjectType are seeded; any other property stays uninitialized.
            return Create<TestTalmevelObject>(new IVolatile[]
                              {   
                                  new VolatileProperty<Guid>(TalmevelObject.PropertyNames.Id, id), 
                                  new VolatileProperty<TalmevelObjectType>(TalmevelObject.PropertyNames.ObjectType, type)
                              });
        }

        /// <summary>
        /// Validation does nothing in this class.
        /// </summary>
        /// <param name="validationHelper"/>
        protected override void Validate(ValidationHelper validationHelper)
        {
        }

        /// <summary>
        /// Forces the addition of a volatile object to the set of properties.
        /// </summary>
        /// <param name="property"/>
        public void Add(IVolatileObject property)
        {
            // The non-public Add is reached by reflection because test code cannot call it
            // directly; this throws if no single method named Add with those flags exists.
            MethodInfo generic = typeof(TalmevelObject).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance);
            // The property is passed as the only argument, so the target method must take exactly
            // one parameter.
            generic.Invoke(this, new object[] { property });
        }
    }
}
