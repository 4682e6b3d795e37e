// Stand-in for the game's server and its download server: one HttpListener on 127.0.0.1.
// GET serves the patch files under DATA_DIR/patch/; POST /api/<eReq> answers the game's requests
// from an in-memory account loaded from DATA_DIR/account.json (see GameServer.cs).
// Usage: GameServer PORT [DATA_DIR]  (default DATA_DIR: the src/Data found walking up from here)
using System;
using System.IO;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
		string dataDir = args.Length > 1 ? args[1] : FindDataDir(Directory.GetCurrentDirectory());
		if (dataDir == null || !Directory.Exists(dataDir))
		{
			Console.Error.WriteLine("data folder not found; give it as the second argument");
			return 1;
		}

		GameServer server = GameServer.Start(port, dataDir);
		Console.WriteLine("GameServer on http://127.0.0.1:{0}/ data {1}", port, Path.GetFullPath(dataDir));
		Thread.Sleep(Timeout.Infinite);
		server.Stop();
		return 0;
	}

	static string FindDataDir(string dir)
	{
		for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
		{
			string candidate = Path.Combine(d.FullName, "src", "Data");
			if (Directory.Exists(candidate))
				return candidate;
		}
		return null;
	}
}
