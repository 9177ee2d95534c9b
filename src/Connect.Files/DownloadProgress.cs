/*
 * Immutable snapshot of a download set's progress, with text forms for display.
 */
using UnityEngine;

namespace Connect.Files
{

public class DownloadProgress
{
	public enum ErrorType
	{
		InQueue = 0,
		NoWIFI,
		NoInternet
	}

	public long BytesDownloaded { get; }
	public long BytesTotal { get; }

	public long BytesDownloadedPerSecond { get; }

	public ErrorType? DownloadError { get; }

	public DownloadProgress(
		long bytesDownloaded,
		long bytesTotal,
		long bytesDownloadedPerSecond,
		ErrorType? downloadError)
    {
		BytesDownloaded = bytesDownloaded;
		BytesTotal = bytesTotal;
		BytesDownloadedPerSecond = bytesDownloadedPerSecond;
		DownloadError = downloadError;
    }

	/// <summary>
	/// When BytesTotal is zero, as in the first snapshot before sizes are known, 0/0f yields NaN.
	/// </summary>
	public float NormalizedProgress => BytesDownloaded / (float)BytesTotal;

	public string FormattedProgressShort => Mathf.Round(NormalizedProgress * 100) + "%";

	public string FormattedProgressLong
	{
		get
		{
			string unit = "B";
			int divider = 1;
			// Picks the unit from the total. For example, 3,500,000 bytes exceeds 1,048,576, so
			// the unit is MB and the total shows as 3 MB.
			if (BytesTotal > 1024*1024)
			{
				unit = "MB";
				divider = 1024 * 1024;
			} else if (BytesTotal > 1024)
			{
				unit = "kB";
				divider = 1024;
			}

			int bytesDownloaded = (int)(BytesDownloaded / divider);
			int bytesTotal = (int)(BytesTotal / divider);
			string formattedBytes = bytesTotal > 0
				? $"{bytesDownloaded}/{bytesTotal} {unit}"
                : "";
			// Truncates the rate to two decimals of MB: 1,572,864 B/s becomes 150, then 1.5.
			double formattedTransferRate =
				(int)(BytesDownloadedPerSecond * 100 / (1024 * 1024)) / 100.0;
			return $"{formattedBytes} ({formattedTransferRate} MB/s)";
		}
	}
}

}
