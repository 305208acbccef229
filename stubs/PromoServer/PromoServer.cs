// Stand-in for the cross-promotion server (outside service) that CsServerCaller asks for the game's promotion:
// a small HTTP/1.1 server on 127.0.0.1. `GET /xpromotionxml?gid=..&pid=..&lang=..&xpromoversion=..[&uuid=..][&retry=N]`
// answers the <xpromotion> of that game from the data file (promotions.xml beside it; 404 for a game it does not
// hold, 400 without a gid); a GET of an image URL the data file names answers the file of that name beside the data
// file. The file is read at each request. Prints one line per request it got.
// Usage: PromoServer PORT [DATAFILE]   (PORT 0: a free port; the port it listens on is printed)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

public sealed class PromoServer : IDisposable
{
	/// promotions.xml beside the server's program.
	public static readonly string DefaultDataFile = Path.Combine(AppContext.BaseDirectory, "promotions.xml");

	readonly TcpListener listener;
	readonly string dataFile;
	readonly TextWriter log;
	Thread thread;

	public PromoServer(int port, string dataFile, TextWriter log)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		this.dataFile = Path.GetFullPath(dataFile);
		this.log = log;
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public static int Main(string[] args)
	{
		int port;
		if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: PromoServer PORT [DATAFILE]   (PORT 0: a free port)");
			return 2;
		}
		using (ManualResetEventSlim stop = new ManualResetEventSlim())
		using (PromoServer server = new PromoServer(port, args.Length > 1 ? args[1] : DefaultDataFile, Console.Out))
		{
			server.Start();
			Console.WriteLine("PromoServer listening on 127.0.0.1:" + server.Port + ", data " + server.dataFile + " (Ctrl+C stops)");
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
		}
		return 0;
	}

	public void Start()
	{
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true, Name = "PromoServer" };
		thread.Start();
	}

	public void Dispose()
	{
		listener.Stop();
		if (thread != null) thread.Join();
	}

	void Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				return;
			}
			using (client)
			{
				try
				{
					Handle(client.GetStream());
				}
				catch (IOException)
				{
				}
			}
		}
	}

	/// Reads one request (its line and headers) and writes the answer; the connection closes after it.
	void Handle(NetworkStream stream)
	{
		stream.ReadTimeout = 5000;
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string requestLine = reader.ReadLine();
		if (string.IsNullOrEmpty(requestLine)) return;
		for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine())
		{
		}
		string[] parts = requestLine.Split(' ');
		int status;
		string type = "text/plain; charset=utf-8";
		byte[] body;
		if (parts.Length != 3 || parts[0] != "GET")
		{
			status = 405;
			body = Encoding.UTF8.GetBytes("only GET is served\n");
		}
		else
		{
			status = Answer(parts[1], ref type, out body);
		}
		string reason = status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 404 ? "Not Found"
			: status == 405 ? "Method Not Allowed" : "Internal Server Error";
		string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
			+ "\r\nConnection: close\r\n\r\n";
		lock (log)
		{
			log.WriteLine(parts[0] + " " + (parts.Length > 1 ? parts[1] : "") + " -> " + status + " " + reason + " (" + body.Length + " bytes)");
			log.Flush();
		}
		stream.Write(Encoding.ASCII.GetBytes(head));
		stream.Write(body);
	}

	/// The status and body for a request target: the promotion of a game, or an image the data names.
	int Answer(string target, ref string type, out byte[] body)
	{
		int query = target.IndexOf('?');
		string path = Uri.UnescapeDataString(query < 0 ? target : target.Substring(0, query));
		XDocument data;
		try
		{
			data = XDocument.Load(dataFile);
		}
		catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is UnauthorizedAccessException)
		{
			body = Encoding.UTF8.GetBytes("the promotion data could not be read: " + e.Message + "\n");
			return 500;
		}

		if (path == "/xpromotionxml")
		{
			Dictionary<string, string> args = Arguments(query < 0 ? "" : target.Substring(query + 1));
			string gid;
			if (!args.TryGetValue("gid", out gid) || gid.Length == 0)
			{
				body = Encoding.UTF8.GetBytes("gid missing\n");
				return 400;
			}
			XElement promotion = data.Root.Elements("game").Where(g => (string)g.Attribute("gid") == gid)
				.Select(g => g.Element("xpromotion")).FirstOrDefault(p => p != null);
			if (promotion == null)
			{
				body = Encoding.UTF8.GetBytes("no promotion for game " + gid + "\n");
				return 404;
			}
			type = "text/xml; charset=utf-8";
			body = Encoding.UTF8.GetBytes(promotion.ToString());
			return 200;
		}

		bool named = data.Descendants().Attributes().Any(a =>
		{
			Uri uri;
			return Uri.TryCreate(a.Value, UriKind.Absolute, out uri) && uri.AbsolutePath == path;
		});
		string file = Path.Combine(Path.GetDirectoryName(dataFile), Path.GetFileName(path));
		if (!named || Path.GetFileName(path).Length == 0 || !File.Exists(file))
		{
			body = Encoding.UTF8.GetBytes("not found: " + path + "\n");
			return 404;
		}
		type = path.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "application/octet-stream";
		body = File.ReadAllBytes(file);
		return 200;
	}

	static Dictionary<string, string> Arguments(string query)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		foreach (string pair in query.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0) args[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
		}
		return args;
	}
}
