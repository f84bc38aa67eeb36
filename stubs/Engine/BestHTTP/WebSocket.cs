// Stands in for BestHTTP's WebSocket (binary frames) over ClientWebSocket; callbacks arrive on the main thread (Engine.Post).
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	/// <summary>
	/// This stub holds only StatusCode and Message, while BestHTTP's HTTPResponse also carries
	/// headers and body data.
	/// </summary>
	public class HTTPResponse
	{
		public int StatusCode { get; internal set; }
		public string Message { get; internal set; }
	}

	public class HTTPRequest
	{
		public HTTPResponse Response { get; internal set; }
	}
}

namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

	public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

	public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);

	public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

	public class WebSocket
	{
		readonly Uri uri;
		ClientWebSocket socket;
		Task sending = Task.CompletedTask;
		public OnWebSocketOpenDelegate OnOpen;
		public OnWebSocketBinaryDelegate OnBinary;
		public OnWebSocketClosedDelegate OnClosed;
		public OnWebSocketErrorDelegate OnError;

		public WebSocket(Uri uri) { this.uri = uri; }

		public bool IsOpen { get; private set; }

		public HTTPRequest InternalRequest { get; } = new HTTPRequest();

		public void Open()
		{
			if (socket != null) return;
			var ws = socket = new ClientWebSocket();
			ws.Options.CollectHttpResponseDetails = true;
			Task.Run(async () =>
			{
				try
				{
					await ws.ConnectAsync(uri, CancellationToken.None);
					Engine.Post(() => { IsOpen = true; OnOpen?.Invoke(this); });
					var buffer = new byte[8192];
					var message = new MemoryStream();
					while (true)
					{
						WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
						if (r.MessageType == WebSocketMessageType.Close)
						{
							if (ws.State == WebSocketState.CloseReceived) await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
							ushort code = (ushort)(r.CloseStatus ?? WebSocketCloseStatus.NormalClosure);
							string reason = r.CloseStatusDescription;
							Engine.Post(() => { IsOpen = false; OnClosed?.Invoke(this, code, reason); });
							return;
						}
						message.Write(buffer, 0, r.Count);
						if (!r.EndOfMessage) continue;
						byte[] data = message.ToArray();
						message.SetLength(0);
						// Only binary messages reach a callback here and text frames are dropped,
						// while BestHTTP passes text frames to an OnMessage callback that this
						// stub does not have.
						if (r.MessageType == WebSocketMessageType.Binary) Engine.Post(() => OnBinary?.Invoke(this, data));
					}
				}
				catch (Exception e)
				{
					int status = (int)ws.HttpStatusCode;
					Engine.Post(() =>
					{
						IsOpen = false;
						if (status != 0) InternalRequest.Response = new HTTPResponse { StatusCode = status, Message = ((System.Net.HttpStatusCode)status).ToString() };
						OnError?.Invoke(this, e);
					});
				}
			});
		}

		public void Send(byte[] buffer, ulong offset, ulong count)
		{
			ClientWebSocket ws = socket;
			if (ws == null) return;
			var data = new ArraySegment<byte>((byte[])buffer.Clone(), (int)offset, (int)count);
			lock (this) sending = sending.ContinueWith(_ => ws.SendAsync(data, WebSocketMessageType.Binary, true, CancellationToken.None).Wait());
		}

		public void Close()
		{
			ClientWebSocket ws = socket;
			if (ws == null || ws.State != WebSocketState.Open) return;
			lock (this) sending = sending.ContinueWith(_ => ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None).Wait());
		}
	}
}
