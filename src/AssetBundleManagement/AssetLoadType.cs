namespace AssetBundleManagement
{
	/// <summary>
	/// Where a bundle load takes its address and its hash and CRC config from.
	/// </summary>
	public enum AssetLoadType
	{
		REMOTE,
		CACHED,
		LOCAL
	}
}
