using System;
using System.Runtime.CompilerServices;
using UnityEngine;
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

/// <summary>
/// What several test classes do alike: load a scene, click, step frames until something holds, register a
/// user, make an area.
/// </summary>
public static class TestSetup
{
	public static void Load(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Host.Step();
	}

	/// <summary>A click as the example gives it (Program.Click), then a frame.</summary>
	public static void Click(string name)
	{
		Program.Click(Program.Find(name));
		Host.Step();
	}

	/// <summary>Steps frames until done (at most 100).</summary>
	public static void Until(Func<bool> done)
	{
		for (int i = 0; i < 100 && !done(); i++)
		{
			Host.Step();
		}
		Assert.True(done());
	}

	/// <summary>Registers a user through the game and keeps its generate id as the game does.</summary>
	public static Cross.UserJsonObject Register()
	{
		Cross.UserJsonObject user = null;
		Cross.Service.UserRegister(u => user = u);
		Until(() => user != null);
		Utility.GenerateId = user.generateId;
		return user;
	}

	/// <summary>An area: a box collider the size of its scale.</summary>
	public static Area MakeArea(Vector3 center, Vector3 size, Transform parent = null)
	{
		var body = new GameObject("area");
		body.transform.SetParent(parent);
		body.transform.localPosition = center;
		body.transform.localScale = size;
		var area = body.AddComponent<Area>();
		Scenes.Set(area, "area", body.AddComponent<BoxCollider>());
		return area;
	}
}
