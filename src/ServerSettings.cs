using System;

/// <summary>
/// Where the game server is. It is this machine's server stand-in: the player and the tests start
/// it and point ServerURL at it; GAME_SERVER_URL overrides the default. The URL ends with "/".
/// </summary>
public static class ServerSettings
{
	public static string ServerURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8642/";
}
