namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// How an external context is obtained; values follow declaration order.
    /// </summary>
    public enum ExternalContextMappingType
	{
		// <summary>
		// Sources the external context from a particular Talmevel 'SsoHashedUserId' cookie assigned to a user during SSO.
		// </summary>
		SSO, 
		
		// <summary>
		// Users the external context to get the course ID from the LMS
		// For legacy integrations where the LMS itself requested the launch
		//
		LegacyLMS,

		// <summary>
		// External Context is set to the value of the external context query parameter
		//
		PublicAPI,
		
		// <summary>
		// Existing hierarchy is mapped to an external context
		// </summary>
		ExternalHierarchy,

		// <summary>
		// Zoom Meeting ID is mapped to an external context
		// </summary>
		Zoom,
	}
}
