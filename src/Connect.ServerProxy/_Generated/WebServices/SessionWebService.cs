/*
 * Two JSON calls to the session service. Each is posted only when its observable is subscribed,
 * and again on each further subscription. A successful activation re-sends the unchanged session
 * ID to ServerSession.Changes subscribers.
 */
using System;
using Connect.Networking;
using Connect.ServerProxy._Generated.Enums;
using UniRx;

namespace Connect.ServerProxy._Generated.WebServices
{
	public class SessionWebService
	{
		/// <summary>Activates the current session with the code the server sent.</summary>
		public IObservable<SessionActivationResult> ActivateSession(string activationCode) =>
			WebServiceClient.Post<SessionActivationResult>("Session/ActivateSession", new { ActivationCode = activationCode })
				.Do(result =>
				{
					// Invalid or expired codes are passed on without touching ServerSession.
					if (result == SessionActivationResult.SuccessfullyActivatedSession)
						ServerSession.NotifyActivated();
				});

		public IObservable<Unit> RefreshFirebaseToken(string token) =>
			WebServiceClient.PostIgnoringResult("Session/RefreshFirebaseToken", new { Token = token });
	}
}
