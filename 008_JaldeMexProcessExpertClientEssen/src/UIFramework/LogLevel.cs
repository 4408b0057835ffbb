namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
	/// <summary>
	/// Logging levels
	/// </summary>
	public enum LogLevel : int
	{
		/// <summary>
		/// Debug
		/// </summary>
		Debug = 0,

		/// <summary>
		/// Trace
		/// </summary>
		Trace,

		/// <summary>
		/// Info
		/// </summary>
		Info,

		/// <summary>
		/// Warn
		/// </summary>
		Warn,

		/// <summary>
		/// Error
		/// </summary>
		Error,

		/// <summary>
		/// Fatal
		/// </summary>
		Fatal
	}
}
