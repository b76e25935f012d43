namespace Talmevel.Common.Enums
{
    public enum InvocationContextType
    {
        None = 0,
		/// <summary>
		/// Value 0 means no special context.
		/// </summary>
		LTILaunch = 1 // Launched from an LTI link  
    }
}
