using System;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// An object representing the paginated options applicable to a particular object type.
    /// </summary>
    public class PagingSettings
    {
        /// <summary>
        /// The default number of entities to return.
        /// </summary>
        public int DefaultPageSize { get; set; }

        /// <summary>
        /// The maximum number of entities to return per page.
        /// </summary>
        public int MaxPageSize { get; set; }

        /// <summary>
        /// The Type of the Enum used to sort this model type.
        /// Nullable for entities that cannot be sorted.
        ///
        /// This must be settable so that it can used in attributes on the API's
        /// public model.
        /// </summary>
        public Type SortEnumType { get; set; }

        /// <summary>
        /// The value of the Enum used to sort the entity by default.
        /// Note: Ignored when SortEnumType is null.
        /// </summary>
        public int DefaultSort { get; set; }

        /// <summary>
        /// The name of the Enum used to sort the entity by default.
        /// Null when SortEnumType is null.
        /// </summary>
        public string DefaultSortName
        {
            get
            {
                // Entities that cannot be sorted have no enum to look up, so they report null
                // here.
                if (SortEnumType == null)
                {
                    return null;
                }

                // Enum.GetName returns null when DefaultSort matches no member of SortEnumType. It
                // throws ArgumentException when SortEnumType is not an enum type.
                return Enum.GetName(SortEnumType, DefaultSort);
            }
        }

        /// <summary>
        /// Fallback of 10 per page by default and 50 at most, with no sort type. Every reader
        /// shares this one instance, so changing its properties or reassigning the field affects
        /// all of them.
        /// </summary>
        public static PagingSettings Undefined = new PagingSettings
        {
            DefaultPageSize = 10,
            MaxPageSize = 50,
        };
    }
}
