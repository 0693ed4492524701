using System;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game reaches its servers only through http_proxy, which points at the server stand-in started here
/// (on the port .ci/run names, else a free one) before any request is made.
/// </summary>
public static class TestServer
{
	public static GameServer.Server Server { get; private set; }

	[ModuleInitializer]
	internal static void Start()
	{
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		int port = string.IsNullOrEmpty(proxy) ? GameServer.Server.FreePort() : new Uri(proxy).Port;
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
		Server = new GameServer.Server(port) { Output = null };
		Server.Start();
	}
}
