using System;

namespace OldConfigs
{
	/// <summary>
	/// Serializable so the fallback service address can be persisted; all three parts are
	/// unvalidated.
	/// </summary>
	[Serializable]
	public class OfflineCheckServiceConfig
	{
		public string Host { get; set; }
		public int Port { get; set; }
		public string Path { get; set; }
	}
}
