/*
 * Owns the subject whose completion signals that the home-module prompt was answered.
 */
using Connect.Utilities;
using UniRx;

namespace Connect.Startup
{
	public class WaitingContext : IWaitingContext
	{
		public ISubject<Unit> OnOptionalModuleQueryCompleted { get; }

		public WaitingContext()
		{
			OnOptionalModuleQueryCompleted = new Subject<Unit>();
		}
	}
}
