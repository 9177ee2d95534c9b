// Stand-in for the Connect game server (not available here): the JSON bodies of its web services.
using System;

namespace ConnectServer.Api
{
	public enum SessionActivationResult { SuccessfullyActivatedSession, InvalidActivationCode, ExpiredActivationCode }

	public record AccountInfo(string PhoneNumber, string EmailAddress, string PublicKey, string KickstarterUnlockCode);
	public record DeviceInfo(string Identifier, string Name, string Type, string Model, string PublicKey);
	public record CreateAccountRequest(AccountInfo Account, DeviceInfo Device);
	public record CreateAccountResult(string ErrorMessage, DateTime ActivationCodeValidUntil, Guid AccountID, string SessionID);
	public record ActivateSessionRequest(string ActivationCode);
	public record TokenRequest(string Token);
	public record FileRequest(Guid FileID);
	public record StoredFile(Guid FileID, string FileName, byte[] Content);
}
