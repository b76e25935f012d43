namespace Talmevel.Server.Services
{
	/// <summary>Session files deletion task's sub state</summary>
	public enum DeleteSessionFilesTaskSubState
	{
		/// <summary>Web content deletion is failed.</summary>
		DeleteWebContentFailure = 1,

		/// <summary>Data content deletion is failed.</summary>
		DeleteDataContentFailure = 2,
	}
}
