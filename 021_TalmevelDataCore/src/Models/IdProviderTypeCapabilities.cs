using System.Linq;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Static extension methods which defines the behavior of certain types of identity providers.
    /// </summary>
    public static class IdProviderTypeCapabilities
    {
        /// <summary>
        /// Whether or not the given idProviderType should only show up in the idProvider hosted service.
        /// </summary>
        /// <param name="idProviderType">The idProductId that should be checked</param>
        /// <returns>True if the given idProductId should only exist in the hosted service. False otherwise</returns>
        public static bool IsHostedOnly(IdProviderType idProviderType)
        {            
            // Every type returns false here, so no provider type is restricted to the hosted
            // service by this check.
            return false;
        }

        /// <summary>
        /// Whether or not the given idProviderType should only show up in the hosted service when a SuperAdmin is logged in.
        /// </summary>
        /// <param name="idProviderType">The idProductId that should be checked</param>
        /// <returns>True if the given idProductId should only exist in the hosted service as a SuperAdmin. False otherwise</returns>
        public static bool IsHostedSuperAdminOnly(IdProviderType idProviderType)
        {
            // Every type returns false here, so no provider type is limited to SuperAdmin sessions
            // in the hosted service.
            return false;
        }

        /// <summary>
        /// Whether or not the provider has supports embed options
        /// </summary>
        /// <param name="IdProviderType">The idProductId that should be checked</param>
        /// <returns>True if the given IdProvider has embed options available, false otherwise</returns>
        public static bool IsEmbedOptionsEnabled(IdProviderType idProviderType)
        {
            // BlackboardUltra gets embed options but is left out of the size-control list below,
            // so an embed can offer options without size controls.
            return new[] { IdProviderType.Canvas, IdProviderType.BlackboardUltra, IdProviderType.Desire2Learn, IdProviderType.Moodle }.Contains(idProviderType);
        }

        /// <summary>
        /// Whether or not the provider has supports embed size controls
        /// </summary>
        /// <param name="IdProviderType">The idProductId that should be checked</param>
        /// <returns>True if the given IdProvider supports size controls, false otherwise</returns>
        public static bool IsEmbedOptionsSizeControlsEnabled(IdProviderType idProviderType)
        {
            // Kept a subset of the embed-options list; a type added here without being added there
            // would report size controls while embed options are off.
            return new[] { IdProviderType.Canvas, IdProviderType.Desire2Learn, IdProviderType.Moodle }.Contains(idProviderType);
        }

        /// <summary>
        /// Whether or not the provider supports bulk provisioning
        /// </summary>
        /// <param name="IdProviderType">The idProductId that should be checked</param>
        /// <returns>True if the given provides supports bulk provisioning, false otherwise</returns>
        public static bool BulkProvisioning(IdProviderType idProviderType)
        {
            // The same three types appear in FullProvisionOnLTI; change both together if the two
            // capabilities are meant to stay aligned.
            switch (idProviderType)
            {
                case IdProviderType.Canvas:
                case IdProviderType.BlackboardUltra:
                case IdProviderType.Desire2Learn:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Whether or not IdProviders with the given idProviderType can be created
        /// BlackboardCollaborate is deprecated
        /// Internal, Unified, and Anonymous are special cases used internally by Talmevel
        /// </summary>
        /// <param name="idProviderType">The idProviderType that should be checked</param>
        /// <returns>True if IdProviders with the given idProviderType cannot be created. False otherwise</returns>
        public static bool CannotBeCreated(IdProviderType idProviderType)
        {
            // Unknown is included so that an unset or unrecognised type can never be created as a
            // provider.
            return (idProviderType == IdProviderType.Salesforce 
                || idProviderType == IdProviderType.Internal
                || idProviderType == IdProviderType.ActiveDirectory
                || idProviderType == IdProviderType.Unified
                || idProviderType == IdProviderType.Anonymous
                || idProviderType == IdProviderType.Unknown);
        }

        /// <summary>
        /// Whether or not the IdProvider can be manually removed.
        /// </summary>
        /// <param name="idProviderType">The idProviderType that should be checked</param>
        /// <returns>True if the given idProviderType can be manually removed. False otherwise</returns>
        public static bool ManualRemoval(IdProviderType idProviderType)
        {
            // Only Internal and ActiveDirectory are protected; every other type, Unknown included,
            // reports true.
            return !(idProviderType == IdProviderType.Internal || idProviderType == IdProviderType.ActiveDirectory);
        }

        /// <summary>
        /// Whether or not a piece of content univerisally supports Saml Integration
        /// </summary>
        /// <param name="idProviderType">The idProviderType that should be checked</param>
        /// <returns>True if the given idProviderType universally supports the SAML protocol. False if not known, or not supported.</returns>
        public static bool UseSaml20Authentication(IdProviderType idProviderType)
        {
            // Membership comes from IdProvider.samlBackedTypes, so adding a type to that set also
            // turns on GroupEditing for it.
            return IdProvider.samlBackedTypes.Contains(idProviderType);
        }

        /// <summary>
        /// Whether or not a piece of content supports federated search
        /// </summary>
        /// <param name="idProviderType">The idProviderType that should be checked</param>
        /// <returns>True if idProvider supports federated row</returns>
        public static bool FederatedSearch(IdProviderType idProviderType)
        {
            // Only SharePoint and Jive report true; every other type reports false.
            return idProviderType == IdProviderType.SharePoint || idProviderType == IdProviderType.Jive;
        }
        /// <summary>
        /// Whether or not an idProvider has group editing enabled
        /// </summary>
        /// <param name="idProviderType">The idProviderType that should be checked</param>
        /// <returns>True if idProvider supports group editing actions, false otherwise</returns>
        public static bool GroupEditing(IdProviderType idProviderType)
        {
            // Any SAML-backed type passes through the first check, so group editing follows
            // samlBackedTypes as well as this explicit list.
            return UseSaml20Authentication(idProviderType)
                || idProviderType == IdProviderType.Blackboard
                || idProviderType == IdProviderType.BlackboardUltra
                || idProviderType == IdProviderType.Canvas
                || idProviderType == IdProviderType.Desire2Learn
                || idProviderType == IdProviderType.Moodle
                || idProviderType == IdProviderType.Sakai
                || idProviderType == IdProviderType.Other;
        }

        /// <summary>
        /// If this is used fully provision on LTI attempts by default
        /// </summary>
        /// <param name="idProviderType">IdProvider type to check, such as Canvas</param>
        /// <returns>True if full provision on LTI should be attempted</returns>
        public static bool FullProvisionOnLTI(IdProviderType idProviderType)
        {
            // Matches the BulkProvisioning list; every other type, Unknown included, falls to
            // false.
            switch (idProviderType)
            {
                case IdProviderType.Canvas:
                case IdProviderType.BlackboardUltra:
                case IdProviderType.Desire2Learn:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Whether or not a piece of content should not load unless we're on https
        /// Only the case for Blackboard Ultra, where Talmevel cannot be in an iframe on http
        /// </summary>
        /// <param name="idProviderType">The idProviderType that should be checked</param>
        /// <returns>True if the idProvider cannot load unless Talmevel is on https, false otherwise</returns>
        public static bool RequiresSSL(IdProviderType idProviderType)
        {
            // BlackboardUltra is the only type that returns true.
            bool requiresSSL = false;
            if (idProviderType == IdProviderType.BlackboardUltra)
            {
                requiresSSL = true;
            }
            return requiresSSL;
        }

        /// <summary>
        /// Whether or not the given idProviderType automatically syncs the Talmevel group with the backing group on request access
        /// </summary>
        /// <param name="idProviderType">The idProviderType to check</param>
        /// <returns>True if the idProviderType automatically syncs, false otherwise</returns>
        public static bool AllowAutoSyncOnRequestAccess(IdProviderType idProviderType)
        {
            // Desire2Learn is absent here even though it supports bulk user sync below.
            return idProviderType == IdProviderType.BlackboardUltra
                || idProviderType == IdProviderType.Blackboard
                || idProviderType == IdProviderType.Canvas
                || idProviderType == IdProviderType.Moodle;
        }
        /// <summary>
        /// Whether or not the given idProviderType performs bulk group membership lookups.
        /// Implies the existence of a users/sync API that is compatible with and supports our bulk sync implementation.
        /// </summary>
        /// <param name="idProviderType">The idProviderType to check</param>
        /// <returns>True if the idProviderType performs bulk group membership lookups, false otherwise</returns>
        public static bool BulkUserSync(IdProviderType idProviderType)
        {
            // Only Desire2Learn returns true; adding a type also asserts it has a compatible
            // users/sync API.
            return idProviderType == IdProviderType.Desire2Learn;
        }

        /// <summary>
        /// Whether or not the given idProviderType performs Course Copy last updated check and Course Copy for Video
        /// </summary>
        /// <param name="idProviderType">The idProviderType to check</param>
        /// <returns>True if the idProviderType performs course copy last updated check and course copy for video</returns>
        public static bool CourseCopyV2(IdProviderType idProviderType)
        {
            // Moodle is included here but not in FindSourceViaAPI, so course copy for Moodle does
            // not rely on the source-course lookup.
            return  idProviderType == IdProviderType.Moodle
                    || idProviderType == IdProviderType.Canvas
                    || idProviderType == IdProviderType.Desire2Learn
                    || idProviderType == IdProviderType.BlackboardUltra;
        }

        /// <summary>
        /// Whether or not the ID provider supports finding the source course ID via an API
        /// </summary>
        /// <param name="idProviderType">The IdProviderType to check</param>
        /// <returns>True if the ID provider supports finding source by API</returns>
        public static bool FindSourceViaAPI(IdProviderType idProviderType)
        {
            // Canvas, Desire2Learn and BlackboardUltra are the only types that return true.
            return idProviderType == IdProviderType.Canvas
                || idProviderType == IdProviderType.Desire2Learn
                || idProviderType == IdProviderType.BlackboardUltra;
        }

		/// <summary>
        /// Whether or not the given idProviderType requires an email associated with users
        /// </summary>
        /// <param name="idProviderType">The idProviderType to check</param>
        /// <returns>True if idProviderType requires emails, false otherwise</returns>
        public static bool RequiresUserEmail(IdProviderType idProviderType)
        {
            // SAML20 is listed by itself here and does not go through samlBackedTypes.
            return idProviderType == IdProviderType.Jive
                || idProviderType == IdProviderType.Salesforce
                || idProviderType == IdProviderType.SharePoint
                || idProviderType == IdProviderType.SAML20;
        }
    }
}
