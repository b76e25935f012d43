namespace Talmevel.Media.Composition.NativeJob
{
	/// <summary>
	/// Options that specify state of job
	/// </summary>
	public enum JobState
	{
		/// <summary>
		/// Unknown is -1 so zero means Stopped.
		/// </summary>
		Unknown = -1,
		Stopped = 0,
		Paused = 1,
		Running = 2,
		Failed = 3,
		Succeeded = 4,
	}
}
