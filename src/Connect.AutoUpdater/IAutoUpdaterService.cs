/*
 * Declares the update stream contract and the three update kinds it can emit.
 */
using System;
using UniRx;

namespace Connect.AutoUpdater
{
    public interface IAutoUpdaterService
    {
        IObservable<UpdateType> Update { get; }
    }

    public enum UpdateType
    {
        None,
        Background,
        Foreground
    }
}
