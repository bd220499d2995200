// Stand-in for the analytics web service that the game's RemoteJSONPlugin posts its events to:
// listens on the address given on the command line (a loopback one, for example
// http://127.0.0.1:5099/analytics/), answers each post with success and prints the event it holds
// (name, version, parameters), until it is stopped.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;

namespace AnalyticsService
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add(args[0]);
			listener.Start();
			Console.WriteLine("Listening on " + args[0]);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				context.Response.Close();
				using (JsonDocument json = JsonDocument.Parse(body))
				{
					JsonElement root = json.RootElement;
					Console.WriteLine(root.GetProperty("eventName").GetString() + " (version " + root.GetProperty("version").GetRawText() + ") "
						+ string.Join(", ", root.GetProperty("parameters").EnumerateObject().Select(parameter => parameter.Name + "=" + parameter.Value.GetString())));
				}
			}
		}
	}
}
