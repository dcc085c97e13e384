//steps of a dealer download, queued by DealerManager
public enum DownloadingState
{
	/// <summary>
	/// START is 0, so an unset field of this type reads as START.
	/// </summary>
	START,
	IN_PROGRESS,
	END,
	CANCEL
}
