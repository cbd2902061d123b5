// Stand-in for the game's web server: a small HTTP listener on 127.0.0.1 that answers every request
// with 200 and prints the address it got. The host points the proxy setting at it, so the game's
// requests to its site arrive here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

public class WebServer
{
	TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);

	public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

	public WebServer()
	{
		mListener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (true)
		{
			using (TcpClient client = await mListener.AcceptTcpClientAsync())
			using (NetworkStream stream = client.GetStream())
			{
				StreamReader reader = new StreamReader(stream);
				string requestLine = await reader.ReadLineAsync() ?? string.Empty;
				while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
				Match email = Regex.Match(requestLine, @"[?&]email=([^&\s]*)");
				Console.WriteLine("[web server] " + requestLine + (email.Success ? " (address: " + Uri.UnescapeDataString(email.Groups[1].Value) + ")" : ""));
				byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
				await stream.WriteAsync(answer, 0, answer.Length);
			}
		}
	}
}
