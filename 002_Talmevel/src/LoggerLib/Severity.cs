namespace Talmevel.LoggerLib {
    /// <summary>
    /// default(Category) is Metric, not Default, since Metric holds 0.
    /// </summary>
    /// <remarks>
    /// Category and Severity of LoggerLib are declared in Data/DatabaseEnumTypes.cs, which stays out of the build as a
    /// copy of 020's database enums; they are built from this file.
    /// </remarks>
    public enum Category {
        Metric = 0,
        Default = 1,
        Talmevel = 2
    }

    /// <summary>
    /// Numbers do not follow severity: Verbose is 3, above Error, so ordering by value does not
    /// rank messages.
    /// </summary>
    public enum Severity {
        Info = 0,
        Warning = 1,
        Error = 2,
        Verbose = 3,
        Notset = 4
    }
}
