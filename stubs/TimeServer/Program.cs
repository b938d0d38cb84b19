// Stands in for the game's time server (the address ServerTime asks): answers every HTTP GET on
// http://127.0.0.1:<port>/ with the current Unix time in whole seconds, as plain text (the body
// ServerTime.cs parses with long.Parse). The port is the first argument, else the environment
// variable TIME_SERVER_PORT, else 8765.
using System;
using System.Net;
using System.Text;

static class Program {
	static void Main (string[] args) {
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("TIME_SERVER_PORT");
		if (string.IsNullOrEmpty(port)) port = "8765";
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(port) + "/");
		listener.Start();
		Console.WriteLine("TimeServer listening on http://127.0.0.1:" + port + "/");
		while (true) {
			HttpListenerContext context = listener.GetContext();
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			byte[] body = Encoding.ASCII.GetBytes(now.ToString());
			context.Response.ContentType = "text/plain";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
			Console.WriteLine("TimeServer\t" + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + now);
		}
	}
}
