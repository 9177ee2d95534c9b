/*
 * Declares a context whose sole member is a Unit subject for optional module query completion.
 */
using UniRx;
using UnityEngine;

namespace Connect.Startup
{
    public interface IWaitingContext
    {
        ISubject<Unit> OnOptionalModuleQueryCompleted { get; }
    }
}
