namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Readable descriptions of the task types, one public static string per TaskTypeIds field of the same name
    /// (TaskTypeHelpers.TaskTypeDescriptions reads them by name). None are known here, so every task type is
    /// described by its TaskTypeIds name.
    /// </summary>
    public static class TaskTypeDescriptions
    {
    }
}
