namespace Talmevel.Server.Services
{
    public enum PackagerEventTargetType {
        /// <summary>
        /// Because most of the validation code is copied from EventTargetType.cs. Some the entries name is kept inconsistent with C# naming convention.
        /// </summary>
        Undefined = 0,
        Keynote = 1, // @remarks this corresponds to UserCreatedTranscriptType_Talmevel is DB. not EventTargetType.PowerPoint
        /// <summary>
        /// Powerpoint is 2 here but EventTargetType.PowerPoint is 1; convert by name, not by
        /// casting.
        /// </summary>
        Powerpoint = 2
    }
}
