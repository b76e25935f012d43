/*
 * Builds and caches this process's InstanceMetadata from an instance metadata URL. A blank
 * instance ID, which any failed request produces, yields a Deployed result. A non-blank region
 * override skips every request and uses the override and the machine name instead.
 */
using System;
using System.IO;
using System.Net;
using Talmevel.LoggerLib;

namespace Talmevel.Shared
{
	public class AwsComputeEnvironment : IComputeEnvironment
	{
		private const string InstanceMetadataRequestBaseUrl = "http://169.254.169.254/latest/meta-data";

		private InstanceMetadata instanceMetadata;
		public InstanceMetadata InstanceMetadata
		{
			get
			{
				if(instanceMetadata == null)
				{
					string instanceId = this.GetInstanceID();
					if(string.IsNullOrWhiteSpace(instanceId))
					{
						// This fallback is not cached, so each later read repeats the lookup.
						return new InstanceMetadata(ComputeEnvironmentType.Deployed, null, null);
					}
					else
					{
						// The region is fetched only after an instance ID is found, so a failed
						// first request avoids a second one.
						instanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Aws, this.GetRegion(), instanceId);
					}
				}

				return instanceMetadata;
			}
		}

		private string GetRegion()
		{
			if(!string.IsNullOrWhiteSpace(Settings.Default.AmazonRegionEndpointOverride))
			{
				return Settings.Default.AmazonRegionEndpointOverride;
			}
	
			string availabilityZone = GetMetadata("placement/availability-zone");
			// Drops the zone's final letter, so "us-east-1a" becomes "us-east-1".
			return availabilityZone.Substring(0, availabilityZone.Length - 1);
		}

		private string GetInstanceID()
		{
			if(string.IsNullOrWhiteSpace(Settings.Default.AmazonRegionEndpointOverride))
			{
				return GetMetadata("instance-id");
			}
			else
			{
				// If we are using the region override, we are using a non-Amazon compute environment (ie. minio running locally), so the instance id won't be valid, we'll use the machine name instead
				return System.Environment.MachineName;
			}
		}

		private static string GetMetadata(string extension)
		{
			return GetMetadataResponse(InstanceMetadataRequestBaseUrl + "/" + extension);
		}

		private static string GetMetadataResponse(string metadataRequestUrl)
		{
			// Stays empty when the request fails, which the property treats as no instance.
			string response = string.Empty;

			try
			{
				using(StreamReader stream = new StreamReader(WebRequest.Create(metadataRequestUrl).GetResponse().GetResponseStream()))
				{
					response = stream.ReadToEnd();
				}
			}
			catch(Exception ex)
			{
				// Any failure, such as an unreachable endpoint, is logged with the URL rather than
				// thrown.
				Logger.Log(EventDefinition.AWS_InstanceMetdata_RetrievalError, metadataRequestUrl, ex.Message);
			}

			return response;
		}
	}
}
