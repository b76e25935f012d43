using Talmevel.Common;
using Talmevel.Shared;
using System;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// This attribute should be attached to types which can provide a standard IPropertyProvider
    /// for serializing class data in log entries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, Inherited = true, AllowMultiple = true)]
    public class LoggingPropertyProviderAttribute : Attribute
    {
        /// <summary>
        /// The IPropertyProvider to use when logging.
        /// </summary>
        public IPropertyProvider PropertyProvider
        {
            // The provider is created lazily on first read. The null check is not locked, so
            // concurrent readers may each build their own instance.
            get
            {
                if (propertyProvider == null)
                {
                    // If the type does not implement IPropertyProvider, the as-cast yields null
                    // and ChkExpect fails. The type must also have a public parameterless
                    // constructor.
                    propertyProvider = Activator.CreateInstance(propertyProviderType) as IPropertyProvider;
                    ChkExpect.IsNotNull<IPropertyProvider>(propertyProvider);
                }
                return propertyProvider;
            }
        }

        /// <summary>
        /// Construct a LoggingPropertyProviderAttribute.
        /// </summary>
        /// <param name="propertyProviderType">Should be the type of an IPropertyProvider.</param>
        public LoggingPropertyProviderAttribute(Type propertyProviderType)
        {
            ChkArg.IsNotNull(propertyProviderType, "propertyProviderType");
            this.propertyProviderType = propertyProviderType;
        }

        // We delay-construct the provider because it might not always be needed.
        private IPropertyProvider propertyProvider;

        // ...so we remember the type in case we need to construct it.
        private Type propertyProviderType;
    }
}
