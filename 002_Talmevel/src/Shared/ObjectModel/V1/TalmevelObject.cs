namespace Talmevel.Shared.ObjectModel.V1
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;

    using Talmevel.Shared.ObjectModel.V1.LazyLoaded;
    using Talmevel.Shared.ObjectModel.V1.Validation;
    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// Base class for top-level objects (destined for REST or OMWS).
    /// </summary>
    /// <remarks>
    /// Every property marked [Volatile] is kept as a change-tracked value in <see cref="Properties"/>, keyed by
    /// its property name. A new object gets a stub for each of them, a new id and the type named by its
    /// [TalmevelObject] attribute, and then runs <see cref="Initialize"/>, where subclasses attach their
    /// computed values.
    /// </remarks>
    [Serializable]
    [DataContract(IsReference = true)]
    [KnownType(nameof(GetKnownTypes))]
    public abstract class TalmevelObject : IVolatile
    {
        /// <summary>
        /// Volatile members per type, found once by reflection.
        /// </summary>
        private static readonly Dictionary<Type, TalmevelObjects.TalmevelObjectParameters.VolatileMemberParameters[]> VolatileMembersByType =
            new Dictionary<Type, TalmevelObjects.TalmevelObjectParameters.VolatileMemberParameters[]>();

        /// <summary>
        /// The tracked values; only these are serialized, so a copy carries every volatile property.
        /// </summary>
        [DataMember(Name = "Properties")]
        private Dictionary<string, IVolatileObject> properties;

        protected TalmevelObject()
        {
            this.Setup(null);
        }

        [field: NonSerialized]
        public event PendingChangeEventHandler PendingChange;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [field: NonSerialized]
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [Volatile(PropertyNames.Id)]
        public Guid Id
        {
            get { return Get<Guid>(PropertyNames.Id); }
            set { Set(PropertyNames.Id, value); }
        }

        /// <summary>
        /// Gets the type of object, taken from the class's [TalmevelObject] attribute unless it was given.
        /// </summary>
        [Volatile(PropertyNames.ObjectType)]
        public TalmevelObjectType ObjectType
        {
            get { return Get<TalmevelObjectType>(PropertyNames.ObjectType); }
        }

        /// <summary>
        /// True when any tracked value changed since it was first set.
        /// </summary>
        public bool Changed
        {
            get { return this.properties.Values.Any(property => property.Changed); }
        }

        /// <summary>
        /// False until the properties are set up and <see cref="Initialize"/> has run.
        /// </summary>
        public bool Initialized
        {
            get { return this.initialized; }
        }

        [NonSerialized]
        private bool initialized;

        /// <summary>
        /// The tracked values by property name.
        /// </summary>
        public IReadOnlyDictionary<string, IVolatileObject> Properties
        {
            get { return this.properties; }
        }

        /// <summary>
        /// Runs the object's validation rules and returns the errors found (none when valid).
        /// </summary>
        public ValidationErrors Validate()
        {
            var validationHelper = new ValidationHelper(this);
            this.Validate(validationHelper);
            return validationHelper.Errors;
        }

        /// <summary>
        /// Builds an object of type T from the given tracked values (as a store loads one); properties not given
        /// stay uninitialized.
        /// </summary>
        protected static T Create<T>(IEnumerable<IVolatile> properties) where T : TalmevelObject
        {
            var talmevelObject = (T)FormatterServices.GetUninitializedObject(typeof(T));
            talmevelObject.Setup(properties.Cast<IVolatileObject>());
            return talmevelObject;
        }

        /// <summary>
        /// Reads a tracked value. An uninitialized one reads as the property its attribute names as default
        /// (DefaultValuePropertyName), else as default(T).
        /// </summary>
        protected T Get<T>(string propertyName)
        {
            IVolatileObject property = this.properties[propertyName];
            if (!property.Initialized)
            {
                VolatileAttribute volatileAttribute = GetVolatileMembers(this.GetType()).First(member => member.VolatileAttribute.PropertyName == propertyName).VolatileAttribute;
                return volatileAttribute.DefaultValuePropertyName != null ? this.Get<T>(volatileAttribute.DefaultValuePropertyName) : default(T);
            }

            return (T)property.Value;
        }

        protected void Set<T>(string propertyName, T value)
        {
            this.properties[propertyName].SetValue(value);
        }

        /// <summary>
        /// Subclasses attach computed values here, after calling the base.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Subclasses add their rules here, after calling the base.
        /// </summary>
        protected virtual void Validate(ValidationHelper validationHelper)
        {
        }

        /// <summary>
        /// The tracked values' wrapper types, so that any serializer of an object model value knows them.
        /// </summary>
        private static IEnumerable<Type> GetKnownTypes()
        {
            return TalmevelObjects.KnownSerializationTypes;
        }

        /// <summary>
        /// Puts a tracked value in place of the one of the same name.
        /// </summary>
        private void Add(IVolatileObject property)
        {
            IVolatileObject existing;
            if (this.properties.TryGetValue(property.PropertyName, out existing))
            {
                this.Unhook(existing);
            }

            this.properties[property.PropertyName] = property;
            this.Hook(property);
        }

        private void Setup(IEnumerable<IVolatileObject> givenProperties)
        {
            this.properties = new Dictionary<string, IVolatileObject>();
            foreach (var member in GetVolatileMembers(this.GetType()))
            {
                this.Add((IVolatileObject)Activator.CreateInstance(member.Type, member.VolatileAttribute.PropertyName));
            }

            foreach (IVolatileObject property in givenProperties ?? Enumerable.Empty<IVolatileObject>())
            {
                this.Add(property);
            }

            if (!this.properties[PropertyNames.Id].Initialized)
            {
                this.Id = Guid.NewGuid();
            }

            var talmevelObjectAttribute = (TalmevelObjectAttribute)this.GetType().GetCustomAttributes(typeof(TalmevelObjectAttribute), true).FirstOrDefault();
            if (!this.properties[PropertyNames.ObjectType].Initialized && talmevelObjectAttribute != null)
            {
                this.Set(PropertyNames.ObjectType, talmevelObjectAttribute.Type);
            }

            this.Initialize();
            this.initialized = true;
        }

        /// <summary>
        /// The serializers restore only the tracked values: hook them up again and rebuild the computed values,
        /// keeping the values that were set explicitly.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The binary formatter fills a dictionary only in its own deserialization callback, which comes later.
            this.properties.OnDeserialization(this);
            foreach (IVolatileObject property in this.properties.Values)
            {
                this.Unhook(property);
                this.Hook(property);
            }

            var setValues = this.properties.Values
                .Where(property => property.Type != VolatileType.Collection && property.Initialized && !(property.GetValue() is ILazyLoaded))
                .ToDictionary(property => property.PropertyName, property => property.GetValue());
            this.Initialize();
            foreach (var setValue in setValues.Where(setValue => !object.Equals(this.properties[setValue.Key].GetValue(), setValue.Value)))
            {
                this.properties[setValue.Key].SetValue(setValue.Value);
            }

            this.initialized = true;
        }

        private void Hook(IVolatileObject property)
        {
            property.PendingChange += this.Property_PendingChange;
            property.PropertyChanging += this.Property_PropertyChanging;
            property.PropertyChanged += this.Property_PropertyChanged;
        }

        private void Unhook(IVolatileObject property)
        {
            property.PendingChange -= this.Property_PendingChange;
            property.PropertyChanging -= this.Property_PropertyChanging;
            property.PropertyChanged -= this.Property_PropertyChanged;
        }

        /// <summary>
        /// Events are passed on with their own sender, the tracked value, as the computed values that listen
        /// through collections expect.
        /// </summary>
        private void Property_PendingChange(object sender, PendingChangeEventArgs e)
        {
            this.PendingChange?.Invoke(sender, e);
        }

        private void Property_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            this.PropertyChanging?.Invoke(sender, e);
        }

        private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(sender, e);
        }

        private static TalmevelObjects.TalmevelObjectParameters.VolatileMemberParameters[] GetVolatileMembers(Type type)
        {
            lock (VolatileMembersByType)
            {
                TalmevelObjects.TalmevelObjectParameters.VolatileMemberParameters[] members;
                if (!VolatileMembersByType.TryGetValue(type, out members))
                {
                    // Private properties are declared only on the type itself, so each base type is read as well.
                    var found = new List<TalmevelObjects.TalmevelObjectParameters.VolatileMemberParameters>();
                    for (Type current = type; current != typeof(object); current = current.BaseType)
                    {
                        foreach (PropertyInfo property in current.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            var volatileAttribute = (VolatileAttribute)property.GetCustomAttributes(typeof(VolatileAttribute), true).FirstOrDefault();
                            if (volatileAttribute != null && found.All(member => member.VolatileAttribute.PropertyName != volatileAttribute.PropertyName))
                            {
                                found.Add(TalmevelObjects.TalmevelObjectParameters.VolatileMemberParameters.Create(volatileAttribute, property.PropertyType));
                            }
                        }
                    }

                    members = found.ToArray();
                    VolatileMembersByType[type] = members;
                }

                return members;
            }
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of the
        /// underlying property collection
        /// </summary>
        public static class PropertyNames
        {
            public const string Id = "TalmevelObject_Id";

            public const string ObjectType = "TalmevelObject_ObjectType";
        }
    }
}
