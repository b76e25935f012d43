/*
 * Settings that OperationLogServiceClient reads through SettingsProvider<Settings>.Default: the
 * service host, whether to use HTTPS, and the retry count and median first delay for its Polly
 * policy. The defaults here are 4 retries, a 1 second median delay and plain HTTP.
 */
using System;
using System.Runtime.InteropServices;
using Talmevel.Common.Enums;
using Talmevel.Common.Utilities;
using Talmevel.Data.Server.Services.OperationRecord.API;
using Talmevel.Log.Application;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using RestSharp;
using RestSharp.Serializers;
using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;

namespace Talmevel.Log.Operation
{
    public class Settings : SettingsProvider<Settings>
    {
        public int NetworkRetryCount { get; private set; } = 4;
        public TimeSpan MedianFirstNetworkRetryDelay { get; private set; } = TimeSpan.FromSeconds(1);
        
        public Settings()
        {
            // Defaults to localhost on Windows; elsewhere it uses host.docker.internal, the name
            // Docker gives a container for reaching its host.
            this.OperationRecordService = (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                ? "localhost"
                : "host.docker.internal");
        }
        
        public string OperationRecordService { get; private set; }
        
        public bool UseHttps { get; private set; }
    }
}
