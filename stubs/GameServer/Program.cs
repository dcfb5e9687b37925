// Stand-in for the game's server: answers runeapi/* on 127.0.0.1 and serves the data/ asset tree to the downloader.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using StandInServer;

public static class GameServerHost
{
	// Usage: GameServer [port] [dataDir]; defaults 8421 (config.txt serverurl) and the nearest data folder upward.
	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8421;
		string data = args.Length > 1 ? args[1] : FindData();
		using (Start(port, data)) {
			Console.WriteLine("Game server on http://127.0.0.1:" + port + "/ serving " + Path.GetFullPath(data));
			Thread.Sleep(Timeout.Infinite);
		}
	}

	public static GameServer Start(int port, string dataDir) => new GameServer(port, dataDir);

	static string FindData()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "data", "build"))) return Path.Combine(dir.FullName, "data");
		return "data";
	}
}

public class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string dataDir;
	public readonly Game Game;

	public GameServer(int port, string dataDir)
	{
		this.dataDir = Path.GetFullPath(dataDir);
		string address = "http://127.0.0.1:" + port + "/";
		Game = new Game(File.ReadAllText(Path.Combine(this.dataDir, "build")).Replace("\n", "").Replace("\r", ""), address + "store");
		listener.Prefixes.Add(address);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (true) {
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			try { Answer(context.Request, context.Response); }
			catch (Exception e) { Console.Error.WriteLine(e); context.Response.StatusCode = 500; }
			context.Response.Close();
		}
	}

	void Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
		string file = path.StartsWith("data/") ? Path.Combine(dataDir, path.Substring(5)) : null;
		if (path.StartsWith("runeapi/") && request.HttpMethod == "POST") {
			var (status, json) = Game.Handle(path.Substring(8), JObject.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()));
			byte[] body = Encoding.UTF8.GetBytes(json);
			response.StatusCode = status;
			response.ContentType = "application/json; charset=UTF-8";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		} else if (file != null && File.Exists(file)) {
			// Whole file, or the byte range asked for (the downloader's "range" mode sends HEAD and GET with Range).
			byte[] bytes = File.ReadAllBytes(file);
			int from = 0, to = bytes.Length - 1;
			string range = request.Headers["Range"];
			if (range != null && range.StartsWith("bytes=")) {
				string[] bounds = range.Substring(6).Split('-');
				from = int.Parse(bounds[0]);
				if (bounds[1].Length > 0) to = Math.Min(to, int.Parse(bounds[1]));
				if (from > to) { response.StatusCode = 416; response.AddHeader("Content-Range", "bytes */" + bytes.Length); return; }
				response.StatusCode = 206;
				response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + bytes.Length);
			}
			response.AddHeader("Accept-Ranges", "bytes");
			response.ContentType = "application/octet-stream";
			response.ContentLength64 = to - from + 1;
			if (request.HttpMethod != "HEAD") response.OutputStream.Write(bytes, from, to - from + 1);
		} else {
			response.StatusCode = 404;
		}
	}

	public void Dispose() => listener.Close();
}
