// Stand-in for the game's promo and configuration web servers: a small HTTP server on loopback serving files from <folder>/<host>/<path>; reached through http_proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebServer {

	public static class LocalWebServer {
		static TcpListener listener;

		// Starts listening on loopback (port 0: a free one) on a background thread; returns the port.
		public static int Start(string folder, int port = 0) {
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			TcpListener current = listener;
			Thread thread = new Thread(() => acceptLoop(current, Path.GetFullPath(folder)));
			thread.IsBackground = true;
			thread.Start();
			return ((IPEndPoint) current.LocalEndpoint).Port;
		}

		public static void Stop() {
			listener.Stop();
			listener = null;
		}

		static void acceptLoop(TcpListener server, string folder) {
			try {
				while (true) {
					TcpClient client = server.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(_ => serve(client, folder));
				}
			} catch (SocketException) {
			} catch (ObjectDisposedException) {
			}
		}

		// Answers one GET, whose target is a path (the Host header names the host) or, as a proxy
		// receives it, an absolute URI; then closes the connection.
		static void serve(TcpClient client, string folder) {
			try {
				using (client) {
					answer(client.GetStream(), folder);
				}
			} catch (IOException) {
				// The client went away.
			}
		}

		static void answer(Stream stream, string folder) {
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
			string host = "";
			string line;
			while (!string.IsNullOrEmpty(line = reader.ReadLine())) {
				if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) {
					host = line.Substring(5).Trim();
				}
			}

			byte[] body = null;
			Uri uri = null;
			if (requestLine.Length >= 2) {
				string target = requestLine[1];
				if (!target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) {
					target = "http://" + host + target;
				}
				if (Uri.TryCreate(target, UriKind.Absolute, out uri)) {
					string path = Path.GetFullPath(Path.Combine(folder, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
					if (path.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(path)) {
						body = File.ReadAllBytes(path);
					}
				}
			}

			string head;
			if (body != null) {
				head = "HTTP/1.1 200 OK\r\nContent-Type: " + contentType(uri.AbsolutePath) + "\r\n";
			} else {
				body = Encoding.ASCII.GetBytes("Not Found");
				head = "HTTP/1.1 404 Not Found\r\nContent-Type: text/plain\r\n";
			}
			head += "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			stream.Write(body, 0, body.Length);
		}

		static string contentType(string path) {
			if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase)) return "application/json";
			if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return "image/png";
			return "application/octet-stream";
		}
	}
}
