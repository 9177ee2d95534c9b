// Stand-in for the Connect game server (not available here): the JSON bodies of its web services that
// the client sends as anonymous objects; the others are the client's own DTOs (Connect.ServerProxy).
using System;
using Connect.ServerProxy._Generated.WebServices;

namespace ConnectServer.Api
{
	public record CreateAccountRequest(AccountWebService.AccountInfo Account, AccountWebService.DeviceInfo Device);
	public record ActivateSessionRequest(string ActivationCode);
	public record TokenRequest(string Token);
	public record FileRequest(Guid FileID);
}
