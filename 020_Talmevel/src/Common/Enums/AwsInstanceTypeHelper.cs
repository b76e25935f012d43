/*
 * Parses instance type strings case-insensitively, mapping '.' and '-' to '_', so "m5.large"
 * matches m5_large.
 */
using System;

namespace Talmevel.Common.Enums
{
    public class AwsInstanceTypeHelper
    {
        public static bool TryParse(string s, out AwsInstanceType awsInstanceType)
        {
            return Enum.TryParse(s?.Replace('.', '_')?.Replace('-','_'), true, out awsInstanceType);
        }
    }
}
