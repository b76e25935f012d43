/*
 * Calls into an assembly that is loaded by name at runtime, invoking public static methods on a
 * single type through reflection. Every public method passes a method name and an argument array
 * to AttemptToInvokeExternalMethod. That method serializes calls through one per-instance mutex,
 * loads and caches the assembly on first use, then looks up and invokes the method. Failures are
 * logged rather than thrown, so callers receive null, which the typed wrappers turn into false,
 * null or nothing.
 */
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using System;
using System.Reflection;
using System.Threading;
using Talmevel.Data;

namespace Talmevel.Shared.Helpers
{
    public class SalesforceHelper
    {
        /// <summary>
        /// Unnamed and created unowned, so it only serializes calls made through this instance, not
        /// through other instances or other processes.
        /// </summary>
        private Mutex m_invokeMutex = new Mutex(false);
        /// <summary>
        /// Upper bound on waiting for the mutex; if a call waits longer, it is skipped and yields
        /// null.
        /// </summary>
        private TimeSpan m_invokeWait = TimeSpan.FromMinutes(30);

        /// <summary>
        /// Resolved at invocation time rather than at compile time; the assembly and type must
        /// match these names exactly.
        /// </summary>
        private const string c_assemblyName = "SalesForceLib";
        private const string c_typeName = "Talmevel.Hosted.SalesForce.SalesForce";
        private const string c_HasSalesForceAccountInfoMethodName = "HasSalesForceAccountInfo";
        private const string c_UpdateAllSalesForceDataMethodName = "UpdateAllSalesForceData";
        private const string c_PushUsageDataToActiveContractsMethodName = "PushUsageDataToActiveContracts";
        private const string c_PushUsageDataToContractsRangeMethodName = "PushUsageDataToContractsRange";
        private const string c_UpdateContractsMethodName = "UpdateContracts";
        private const string c_UpdateAllContractsMethodName = "UpdateAllContracts";
        private const string c_UpdateSiteStatesMethodName = "UpdateSiteStates";
        private const string c_UpdateDeployedAccountInfosMethodName = "UpdateDeployedAccountInfos";
        private const string c_UpdateAccountIndustriesMethodName = "UpdateAccountIndustries";
        private const string c_UpdateContractsWithNewSiteNameMethodName = "UpdateContractsWithNewSiteName";
        private const string c_UpdateAndRetrieveAccountIndustryMethodName = "UpdateAndRetrieveAccountIndustry";

        /// <summary>
        /// Null until the first successful load. If the load throws, it stays null and the next
        /// call tries again.
        /// </summary>
        private Assembly m_assembly;

        public bool HasSalesForceAccountInfo()
        {
            bool hasSalesForceAccountInfo = false;

            try
            {
                // Unboxing a null result to bool throws; the catch logs it, so the method returns
                // false.
                hasSalesForceAccountInfo = (bool)AttemptToInvokeExternalVoidMethod(c_HasSalesForceAccountInfoMethodName);
            }
            catch ( Exception ex )
            {
                Logger.LogSafe( EventDefinition.SalesforceHelper_CastResutlSalesForceMethodFailed, c_HasSalesForceAccountInfoMethodName, ex );
            }

            return hasSalesForceAccountInfo;
        }

        public void UpdateAllSalesForceData()
        {
            AttemptToInvokeExternalVoidMethod(c_UpdateAllSalesForceDataMethodName);
        }

        public void PushUsageDataToActiveContracts()
        {
            AttemptToInvokeExternalVoidMethod(c_PushUsageDataToActiveContractsMethodName);
        }

        public void PushUsageDataToContractsRange(string location, int? contractIdStart, int? contractIdEnd, string sfContractId)
        {
            // The nullable ids are boxed as either an int or null, and the target method receives
            // them in this order.
            AttemptToInvokeExternalMethod(c_PushUsageDataToContractsRangeMethodName, new object[] { location, contractIdStart, contractIdEnd, sfContractId });
        }

        public void UpdateContracts()
        {
            AttemptToInvokeExternalVoidMethod(c_UpdateContractsMethodName);
        }

        public void UpdateAllContracts()
        {
            AttemptToInvokeExternalVoidMethod(c_UpdateAllContractsMethodName);
        }

        public void UpdateContractById(string salesforceId)
        {
            AttemptToInvokeExternalMethod("UpdateContractById", new object[] { salesforceId, true });
        }

        public void UpdateSiteStates()
        {
            AttemptToInvokeExternalVoidMethod(c_UpdateSiteStatesMethodName);
        }

        public void UpdateDeployedAccountInfos()
        {
            AttemptToInvokeExternalVoidMethod(c_UpdateDeployedAccountInfosMethodName);
        }

        public IndustryType? UpdateAndRetrieveAccountIndustry(int affiliationId, string accountId)
        {
            // A null result, for example after a failed invocation, casts to a null IndustryType.
            return (IndustryType?)AttemptToInvokeExternalMethod(c_UpdateAndRetrieveAccountIndustryMethodName, new object[] { affiliationId, accountId });
        }

        public void UpdateAccountIndustries()
        {
            AttemptToInvokeExternalVoidMethod(c_UpdateAccountIndustriesMethodName);
        }

        public void UpdatePOCs()
        {
            AttemptToInvokeExternalVoidMethod("UpdateAllPOCs");
        }

        public string GetFullId(string id)
        {
            return (string)AttemptToInvokeExternalMethod("GetFullId", new object[] { id });
        }

        public bool FinishSiteCreation(string contractId, ContractServerLocation serverLocation)
        {
            // A null result, from failure or an empty return, becomes false.
            return ((bool?)AttemptToInvokeExternalMethod("FinishSiteCreation", new object[] { contractId, serverLocation })) ?? false;
        }

        public void UpdateContractsWithNewSiteName(int affiliationId, System.Collections.Generic.IEnumerable<string> contractIds)
        {
            AttemptToInvokeExternalMethod(c_UpdateContractsWithNewSiteNameMethodName, new object[] { affiliationId, contractIds });
        }

        public void PushShardIdsToAllActiveContracts()
        {
            AttemptToInvokeExternalVoidMethod("PushShardIdsToAllActiveContracts");
        }

        private object AttemptToInvokeExternalVoidMethod(string methodName)
        {
            // A null parameter array makes Invoke call the method with no arguments.
            return AttemptToInvokeExternalMethod(methodName, null);
        }

        private object AttemptToInvokeExternalMethod( string methodName, object[] parameters )
        {
            object result = null;

            // Returning here, before the try, keeps the finally block from releasing a mutex this
            // thread never acquired.
            if ( false == m_invokeMutex.WaitOne( m_invokeWait ) )
            {
                Logger.Log( EventDefinition.SalesForce_AttemptToInvokeExternalMethod_UnableToAquireLock, methodName );
                return result;
            }

            try
            {
                Logger.Log( EventDefinition.SalesForce_AttemptToInvokeExternalMethod );

                // Attempt to load the assembly (if not already loaded)
                if ( null == m_assembly )
                {
                    Logger.Log( EventDefinition.SalesForce_AttemptToLoadExternalAssembly );

                    // Loads by simple assembly name; if it cannot be found, this throws, and the
                    // catch below logs the failure and leaves the result null.
                    m_assembly = AppDomain.CurrentDomain.Load( c_assemblyName );

                    Logger.Log( EventDefinition.SalesForce_LoadedAssembly, c_assemblyName );
                }

                // Execute method (if assembly is loaded)
                if ( null != m_assembly )
                {
                    // Attempt to find target type
                    Logger.Log( EventDefinition.SalesForce_AttemptingToFindType, c_typeName );
                    // A missing type gives null here, so the GetMethod call below throws and is
                    // caught and logged.
                    Type type = m_assembly.GetType( c_typeName );

                    // Attempt to find target method
                    Logger.Log( EventDefinition.SalesForce_AttemptingToFindMethod, methodName );
                    // Looks up by name alone, so the name must identify a single public method;
                    // overloaded names make the lookup throw.
                    MethodInfo info = type.GetMethod( methodName );

                    // Attempt to invoke the target method
                    Logger.Log( EventDefinition.SalesForce_AttemptingToInvokeMethod, methodName );
                    // The target is null because the methods are static. Exceptions thrown inside
                    // the target arrive wrapped and are caught below.
                    result = info.Invoke( null, parameters );

                    Logger.Log( EventDefinition.SalesForce_ExternallyInvokedMethodReturnedResult );
                }
            }
            catch ( Exception ex )
            {
                Logger.LogSafe( EventDefinition.SalesforceHelper_LoadingInvokingSalesForceLibAssemblyFailed, methodName, ex );
            }
            finally
            {
                // Runs on every path after a successful wait, so a failed load or invoke still
                // frees the lock for the next caller. A Mutex must be released on the thread that
                // acquired it.
                m_invokeMutex.ReleaseMutex();
            }

            return result;
        }
    }
}
