namespace Talmevel.Storage
{
    /// <summary>
    /// The IDataWarehouse interface
    /// </summary>
    public interface IDataWarehouse
    {
        /// <summary>
        /// Passes the supplied file sitting in a local directory to the warehouse.
        /// </summary>
        /// <param name="folderName">the relative path to the filePath (directories seperated with '-'). </param>
        /// <param name="fileName">the name and extension of the file to move (file is not fully qualified).</param>
        void CopyFileToWarehouse(string folderName, string fileName);
    }
}
