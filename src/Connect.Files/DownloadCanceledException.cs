/*
 * Signals that a download set ended because it was canceled.
 */
using System;

namespace Connect.Files
{

public class DownloadCanceledException : Exception
{
	public DownloadCanceledException() : base()
    {}
}

}
