namespace SyraRix.HostApplication.Host.Utils
{
    /// <summary>
    /// Status of the version check.
    /// </summary>
    public enum VersionStatus
    {
		/// <summary>
		/// Stands for the case when server version is equal to that of the module. 
		/// </summary>
        VersionsAreEqual = 0,

		/// <summary>
		/// Version of the module on server is less.
		/// </summary>
        ServerVersionIsLess = 1,

		/// <summary>
		/// Version of client application is less.
		/// </summary>
        CurrentVersionIsLess = 2
    }
}
