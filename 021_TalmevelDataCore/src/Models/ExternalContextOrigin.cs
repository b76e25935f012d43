using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// This enum describes the origin of the external context.
	/// An origin can typically be mapped to a particular external context type (e.g. stream optimization token vs course id)
	/// and external context value.
	/// </summary>
	public enum ExternalContextOrigin
	{
		/// <summary>
		/// Zero, so an unset origin reads as Unknown.
		/// </summary>
		[EnumDescription("Unknown")]
		Unknown = 0,
		[EnumDescription("ExternalAPI")]
		ExternalAPI = 1,
		[EnumDescription("SSO")]
		SSO = 2, //SSO, SAML, ADFS integrations - A stream optimization token
		[EnumDescription("LTI")]
		LTI = 3, //LTI Default LTI Launch or Resource Link search creation flow - (Note: this Origin also indicates the type of external context sent in to talmevel, but not the specific context sent in, 'CourseId', 'TermId', 'CustomDeliveryId') 
		[EnumDescription("PublicAPI")]
		PublicAPI = 4,
	}
}
