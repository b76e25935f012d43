// PENDING: placeholder until s3 brings in 002's LoggerLib (Talmevel.LoggerLib.NativeLogger); the lead removes it then.
namespace Talmevel.LoggerLib
{
    public static class NativeLogger
    {
        public static void Verbose(string message, params object[] formatArgs) { }
        public static void Info(string message, params object[] formatArgs) { }
        public static void Warning(string message, params object[] formatArgs) { }
        public static void Error(string message, params object[] formatArgs) { }
    }
}
