/*
 * Each test opens an HttpListener on a loopback port and answers every request, on a thread-pool
 * loop, with the status and body the test chose, keeping the method, path and body it received.
 * Post builds a JsonOperation for the login path whose success, failure and finally callbacks add
 * their names to a list. It starts the operation and steps frames until finally has run, so the
 * tests can check the callback order, what was posted and what GetJson makes of the answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Cross;
using UnityEngine;
using Xunit;
using static TestSetup;

/// <summary>
/// JsonManager/JsonOperation against a small HTTP server on 127.0.0.1 (a free port).
/// </summary>
public class CrossTests : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	private readonly string url;
	private int status;
	private string answer;
	private string posted;

	public CrossTests()
	{
		Host.Reset();
		Host.Output = null;

		url = "http://127.0.0.1:" + GameServer.Server.FreePort() + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(Serve);
	}

	public void Dispose()
	{
		// Closing makes the pending GetContext throw, which ends Serve.
		listener.Close();
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch { return; }

			using (var reader = new StreamReader(context.Request.InputStream))
			{
				// This is kept as method, raw path and body, e.g. "POST /rest/user/login
				// generateId=abc&appVer=3". The listener thread writes it and the test reads it
				// after finally.
				posted = context.Request.HttpMethod + " " + context.Request.RawUrl + " " + reader.ReadToEnd();
			}
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	/// <summary>Posts the pairs, steps frames until finally runs; returns the callbacks in order.</summary>
	private List<string> Post(int status, string answer, out JsonOperation operation, params object[] keyValues)
	{
		this.status = status;
		this.answer = answer;
		var calls = new List<string>();
		operation = JsonManager.Create(url + "rest/user/login",
			jo => calls.Add("success"), jo => calls.Add("failure"), jo => calls.Add("finally"), keyValues);
		operation.Start();
		Until(() => calls.Contains("finally"));
		return calls;
	}

	[Fact]
	public void SuccessPostsPairsWithoutNullsAndParsesTheAnswer()
	{
		JsonOperation operation;
		// userName is null and is left out of the post; appVer is the int 3 and goes as "3".
		var calls = Post(200, "{\"id\":5,\"generateId\":\"abc\",\"int03\":7}", out operation,
			"generateId", "abc", "userName", null, "appVer", 3);

		Assert.Equal(new[] { "success", "finally" }, calls);
		Assert.Equal("POST /rest/user/login generateId=abc&appVer=3", posted);
		var user = operation.GetJson<UserJsonObject>();
		Assert.Equal(5, user.id);
		Assert.Equal("abc", user.generateId);
		Assert.Equal(7, user.int03);
	}

	[Fact]
	public void ErrorStatusCallsFailureAndKeepsTheBody()
	{
		JsonOperation operation;
		// Status 500 takes the failure path, yet GetJson still parses the kept body.
		var calls = Post(500, "{\"id\":9}", out operation, "a", "a");

		Assert.Equal(new[] { "failure", "finally" }, calls);
		Assert.Equal(9, operation.GetJson<UserJsonObject>().id);
	}

	[Fact]
	public void UnparsableBodyGivesNull()
	{
		JsonOperation operation;
		var calls = Post(200, "<html>not json</html>", out operation, "a", "a");

		Assert.Equal(new[] { "success", "finally" }, calls);
		Assert.Null(operation.GetJson<UserJsonObject>());
		Assert.Null(operation.GetJson<ServerJsonObject>());
	}
}
