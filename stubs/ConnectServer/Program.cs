// Stand-in for the Connect game server (not available here): its command line. The address comes
// from --urls, e.g. dotnet run --project stubs/ConnectServer -- --urls http://127.0.0.1:5080
namespace ConnectServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			ConnectServerApp.Build(args).App.Run();
		}
	}
}
