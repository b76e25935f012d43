using System;

using NJsonSchema.Annotations;

using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Base class for all models
    /// </summary>
    public class ModelBase
    {
        /// <summary>
        /// The propery name of the TypeName property
        /// </summary>
        public const string TypeNamePropertyName = "TypeName";

        /// <summary>
        /// Gets or sets the items unique identifier
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("Id", Description = "The unique identifier for this item.")]
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets or sets the items current name
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("Name", Description = "The name of this item.")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the item type name. This is the model type name, so this property is the same as 'ClassName' in
        /// classes derived from <see cref="ModelBase"/>.
        /// </summary>
        public string TypeName { get;  set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelBase"/> class.
        /// </summary>
        public ModelBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelBase"/> class.
        /// </summary>
        /// <param name="typeName">The 'ClassName' of the model.</param>
        protected ModelBase(string typeName)
        {
            // Derived models pass their ClassName here so the static IsType and IsTypeName helpers
            // can recognise an instance by its TypeName string.
            this.TypeName = typeName;
        }
    }

    /// <summary>
    /// Base class for all models that have an arbitrary keying relationship
    /// </summary>
    /// <typeparam name="TKey">The type used as the model key. This is used by the repository methods.</typeparam>
    [JsonSchemaFlatten]
    public class ModelBase<TKey> : ModelBase
    {
        /// <summary>
        /// Key mapped by the repository
        /// </summary>
        public virtual TKey RepositoryKey
        {
            // With no Id this yields default(TKey), which is null for nullable keys and zero for
            // int keys. Otherwise Id is passed through Convert.ChangeType to Guid and then cast to
            // TKey, so derived classes keyed by anything other than Guid override this getter, as
            // OauthClient does.
            get =>
                !Id.HasValue ? 
                    default : 
                    (TKey) Convert.ChangeType(Id, typeof(Guid));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelBase&lt;TKey&gt;"/> class.
        /// </summary>
        public ModelBase()
            :base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelBase&lt;TKey&gt;"/> class.
        /// </summary>
        /// <param name="typeName">The 'ClassName' of the model.</param>
        protected ModelBase(string typeName)
            :base(typeName)
        {
        }
    }
}
