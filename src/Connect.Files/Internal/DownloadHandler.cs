/*
 * Bridges Unity's script download handler to an observer, pushing each received chunk and
 * completing when content ends, unless a cancel flag stops it.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace Connect.Files.Internal
{
internal struct DataSegment
{
	public byte[] Data;
	public int DataLength;
}

internal class DownloadHandler : DownloadHandlerScript
{
	private readonly IObserver<DataSegment> _observer;
	private readonly ICancelable _cancelable;

	public DownloadHandler(IObserver<DataSegment> observer, ICancelable cancelable)
    {
		_observer = observer;
		_cancelable = cancelable;
    }

	protected override bool ReceiveData(byte[] data, int dataLength)
	{
		// Returning false tells Unity to stop the request.
		if (_cancelable.IsDisposed) return false;
		
		_observer.OnNext(new DataSegment
		{
			Data = data,
			DataLength = dataLength
		});
		return true;
	}

	protected override void CompleteContent()
	{
		// DownloadSingleFile also completes this stream itself.
		_observer.OnCompleted();
	}
}

}
