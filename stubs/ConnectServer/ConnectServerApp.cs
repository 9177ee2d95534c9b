// Stand-in for the Connect game server (not available here): an ASP.NET Core minimal API on loopback.
// Serves GET /api/ping, the web services as JSON POSTs under /api/<service>/<method> (the session in the
// Connect-Session header), POST /remoting (an Any envelope in, one out) and /static/... from
// wwwroot/static with Last-Modified. Tests start it in-process with Start(); the command line with --urls.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Connect.Networking;
using Connect.ServerProxy._Generated.DTOs;
using Connect.Shared.ProtoMessages;
using Connect.Shared.ProtoMessages.Items;
using Connect.Shared.ProtoMessages.Videos;
using ConnectServer.Api;
using Google.Protobuf;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ConnectServer
{
	public sealed class ConnectServerApp
	{
		public WebApplication App { get; }
		public ServerState State { get; }

		/// <summary>The folder served as /: its static/ subfolder holds the files under /static/.</summary>
		public static string WebRoot => Path.Combine(AppContext.BaseDirectory, "wwwroot");

		/// <summary>The port it listens on (known once started).</summary>
		public int Port => new Uri(App.Urls.First()).Port;

		private ConnectServerApp(WebApplication app, ServerState state)
		{
			App = app;
			State = state;
		}

		public static ConnectServerApp Build(params string[] args)
		{
			Console.WriteLine("Connect server stand-in: stands in for the Connect game server (web services, /remoting, static files); "
				+ "it is its own SMS and e-mail gateway, so the activation codes it sends appear here.");

			Directory.CreateDirectory(WebRoot);
			var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory, WebRootPath = WebRoot });
			builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
			builder.Services.ConfigureHttpJsonOptions(options =>
			{
				options.SerializerOptions.PropertyNamingPolicy = null;
				options.SerializerOptions.Converters.Add(new JsonStringEnumConverter());
			});
			var app = builder.Build();
			var state = new ServerState(ServerData.Load(Path.Combine(AppContext.BaseDirectory, "connect-server-data.json")));

			// Asset bundles have no file extension and .apk no registered type: every file is served.
			app.UseStaticFiles(new StaticFileOptions { ServeUnknownFileTypes = true });
			app.MapGet("/api/ping", () => "pong");

			app.MapPost("/api/Account/GetAvailableUserRanks", () => new { RankWithoutKickstarter = state.NextRank() });
			app.MapPost("/api/Account/CreateAccount", (CreateAccountRequest request) => state.CreateAccount(request));

			app.MapPost("/api/Session/ActivateSession", (HttpRequest http, ActivateSessionRequest request) =>
				state.ActivateSession(Session(http), request.ActivationCode));
			app.MapPost("/api/Session/RefreshFirebaseToken", (TokenRequest request) => { state.LastFirebaseToken = request.Token; });

			app.MapPost("/api/File/UploadFile", (FileDTOU file) => state.StoreFile(file));
			app.MapPost("/api/File/DownloadFile", (FileRequest request) =>
			{
				var file = state.FindFile(request.FileID);
				return file == null ? Results.NotFound() : Results.Json(new { file.FileName, file.Content });
			});

			app.MapPost("/remoting", (Func<HttpRequest, Task<IResult>>)(http => Remoting(http, state)));

			return new ConnectServerApp(app, state);
		}

		/// <summary>Builds and starts a server on 127.0.0.1; port 0 takes a free one (see Port).</summary>
		public static ConnectServerApp Start(int port = 0)
		{
			var server = Build("--urls", $"http://127.0.0.1:{port}");
			server.App.StartAsync().GetAwaiter().GetResult();
			return server;
		}

		public void Stop()
		{
			App.StopAsync().GetAwaiter().GetResult();
			App.DisposeAsync().AsTask().GetAwaiter().GetResult();
		}

		private static string Session(HttpRequest http) => http.Headers[ServerSession.HeaderName].FirstOrDefault();

		private static async Task<IResult> Remoting(HttpRequest http, ServerState state)
		{
			var body = new MemoryStream();
			await http.Body.CopyToAsync(body);
			IMessage answer;
			switch (Any.Deserialize(body.ToArray())) {
			case GetVideoInfosRequest request: {
				var response = new GetVideoInfosResponse();
				response.VideoInfos.AddRange(state.Data.Videos
					.Where(v => v.Category == request.Category)
					.Select(v => new VideoInfo { Name = v.Name, Url = $"{http.Scheme}://{http.Host}/{v.Url}" }));
				answer = response;
				break;
			}
			case RestoreItemsRequest _: {
				var account = state.ActiveAccount(Session(http));
				if (account == null)
					return Results.Unauthorized();
				var response = new RestoreItemsResponse();
				if (state.Data.Items.TryGetValue(account.Contact, out var stacks))
					response.ItemStacks.AddRange(stacks.Select(s => new ItemStack
					{
						ItemStackId = s.ItemStackID.ToUUID(),
						ItemDefinitionId = s.ItemDefinitionID.ToUUID(),
						Count = s.Count
					}));
				answer = response;
				break;
			}
			default:
				return Results.BadRequest("this server does not answer that message");
			}
			return Results.Bytes(Any.Serialize(answer), "application/x-protobuf");
		}
	}
}
