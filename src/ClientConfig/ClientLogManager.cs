using System;
using System.IO;

namespace pos.ClientConfig
{
	/// <summary>
	/// 错误日志：写在程序目录下的 error.log
	/// </summary>
	public class ClientLogManager
	{
		private static readonly object _lock = new object();

		private ClientLogManager()
		{
		}

		/// <summary>
		/// Appends the time and the exception to the log file beside the program.
		/// </summary>
		public static void WriteError(Exception ex)
		{
			lock (_lock)
			{
				File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log"),
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
			}
		}
	}
}
