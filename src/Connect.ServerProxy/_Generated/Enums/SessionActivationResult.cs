/*
 * Activation outcomes; only SuccessfullyActivatedSession makes SessionWebService call
 * ServerSession.NotifyActivated.
 */
namespace Connect.ServerProxy._Generated.Enums
{
	public enum SessionActivationResult
	{
		SuccessfullyActivatedSession,
		InvalidActivationCode,
		ExpiredActivationCode
	}
}
