using System.Reflection;

// The recorder's per-user settings (user.config) are kept under the company's folder of the user's application data;
// UserConfigRepairer looks for them there (UserConfigHelper.DefaultCompanyDirectoryNames).
[assembly: AssemblyCompany("Talmevel, Inc.")]
