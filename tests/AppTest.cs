using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine, an empty data folder and the stub server on localhost:8888,
/// seeded from stubs/Server/seed.json.
/// </summary>
public abstract class AppTest : IDisposable
{
	protected readonly WebApplication server;
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N"));
	protected Server.Store Store => Server.StubServer.Store;

	protected AppTest()
	{
		Host.printLog = false;
		Host.Reset(dataPath);
		PhotonHost.Reset();
		Facebook.Unity.FBHost.Reset();
		GoogleAnalyticsV4.recorded.Clear();
		server = Server.StubServer.Create();
		server.StartAsync().Wait();
	}

	public void Dispose()
	{
		server.StopAsync().Wait();
		server.DisposeAsync().AsTask().Wait();
		Host.Reset(dataPath);
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>Saves a login for the seeded user, as the login screen would have.</summary>
	protected void SignIn(string email)
	{
		var user = Store.FindUser(email);
		PlayerPrefs.SetString("email", email);
		PlayerPrefs.SetString("oauth", Store.IssueToken(user));
		PlayerPrefs.Save();
	}
}
