/*
 * Keeps one TCP connection to the game server. Connecting and reading run on a background thread,
 * while the connect result and each incoming message are queued and run in Update on the main
 * thread, so callbacks can touch Unity objects. Send can store a one-shot reply callback per
 * command, and addCallBack keeps lasting handlers per command; dispatch applies the reply's update
 * block to GameData before calling either kind.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// 与游戏服务器的长连接。每条消息为4字节长度(大端)加UTF-8的json {"cmd","data"}，
/// 出错时为 {"cmd","error"}。连接和读取在后台线程，消息在主线程的Update里分发。
/// </summary>
public class GameSocket : UnitySingleton<GameSocket>
{
	public delegate void SocketCallback(JsonData msg);

	private TcpClient client;
	private Hashtable handlers = new Hashtable();
	/// <summary>
	/// Maps a command to one callback for its next successful reply. A second Send with a callback
	/// for the same command, made before that reply arrives, replaces the first callback.
	/// </summary>
	private Hashtable onceHandlers = new Hashtable();
	/// <summary>
	/// Hands work from the background thread to Update.
	/// </summary>
	private ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

	public void Connect(string ip, int port, Action<bool> callback)
	{
		Close();
		// The thread keeps its own reference, so a later Connect that closes and replaces client
		// leaves this thread with only the client it started with.
		TcpClient tcp = client = new TcpClient();
		Thread thread = new Thread(() => {
			bool connected = true;
			try {
				tcp.Connect(ip, port);
			} catch (Exception) {
				connected = false;
			}
			// The result is queued, so callback runs on the main thread during the next Update.
			actions.Enqueue(() => callback(connected));
			if (connected) {
				read(tcp);
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}

	private void read(TcpClient tcp)
	{
		try {
			NetworkStream stream = tcp.GetStream();
			byte[] head = new byte[4];
			while (true) {
				stream.ReadExactly(head);
				// Reads the 4-byte big-endian length that Send writes.
				byte[] body = new byte[head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]];
				stream.ReadExactly(body);
				JsonData msg = JsonMapper.ToObject(Encoding.UTF8.GetString(body));
				actions.Enqueue(() => dispatch(msg));
			}
		} catch (Exception) {
		}
	}

	void Update()
	{
		Action action;
		while (actions.TryDequeue(out action)) {
			action();
		}
	}

	void OnDestroy()
	{
		Close();
	}

	private void Close()
	{
		if (client != null) {
			client.Close();
			client = null;
		}
	}

	public void InitHandler()
	{
		handlers.Clear();
		onceHandlers.Clear();
	}

	private ArrayList getHandlers(string cmd)
	{
		if (handlers[cmd] == null) {
			handlers[cmd] = new ArrayList();
		}
		return (ArrayList)handlers[cmd];
	}

	public void addCallBack(string cmd, SocketCallback callback)
	{
		getHandlers(cmd).Add(callback);
	}

	public void removeCallBack(string cmd, SocketCallback callback)
	{
		getHandlers(cmd).Remove(callback);
	}

	/// <summary>
	/// callback只接收这一条请求的回复
	/// </summary>
	public void Send(string cmd, JsonData data = null, SocketCallback callback = null)
	{
		// Without a connection the request is logged and dropped, and any callback passed in is
		// not stored.
		if (client == null || !client.Connected) {
			Debuger.Log("socket not connected: " + cmd);
			return;
		}
		if (callback != null) {
			onceHandlers[cmd] = callback;
		}
		JsonData msg = new JsonData();
		msg["cmd"] = cmd;
		msg["data"] = data;
		byte[] body = Encoding.UTF8.GetBytes(msg.ToJson());
		byte[] frame = new byte[body.Length + 4];
		// A 300-byte body gives the header bytes 0, 0, 1, 44.
		frame[0] = (byte)(body.Length >> 24);
		frame[1] = (byte)(body.Length >> 16);
		frame[2] = (byte)(body.Length >> 8);
		frame[3] = (byte)body.Length;
		body.CopyTo(frame, 4);
		client.GetStream().Write(frame, 0, frame.Length);
	}

	/// <summary>
	/// 错误码显示为提示；否则先把update写入数据，再调用这条命令的回调
	/// </summary>
	private void dispatch(JsonData msg)
	{
		string cmd = msg["cmd"].ToString();
		// An error reply reaches neither the lasting nor the one-shot callbacks, so a stored
		// one-shot callback waits for a later successful reply.
		if (((IDictionary)msg).Contains("error")) {
			CacheWrap<error_code> errorList = UnitySingleton<GameManager>.Instance.Language.errorList;
			// CacheWrap keys are strings, so the integer code still finds its row. With no table
			// or no row, the tip shows the command name and the raw code.
			error_code error = errorList == null ? null : (error_code)errorList[(int)msg["error"]];
			Tip.show(error != null ? error.msg : cmd + " " + msg["error"], 20);
			return;
		}
		JsonData data = msg["data"];
		if (data != null && data.IsObject && ((IDictionary)data).Contains("update")) {
			// Data is updated before the callbacks run, so they read the new state.
			BaseData.Data.update(data["update"]);
		}
		// The loop runs over a copy, so a callback may add or remove handlers for this command.
		foreach (SocketCallback callback in new ArrayList(getHandlers(cmd))) {
			callback(msg);
		}
		SocketCallback once = (SocketCallback)onceHandlers[cmd];
		if (once != null) {
			// The callback is removed before it runs, so it can call Send again with a new
			// one-shot callback.
			onceHandlers.Remove(cmd);
			once(msg);
		}
	}

	/// <summary>
	/// 解压zlib数据(服务器列表)
	/// </summary>
	public static byte[] decompression(byte[] data)
	{
		using (ZLibStream zlib = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress))
		using (MemoryStream result = new MemoryStream()) {
			zlib.CopyTo(result);
			return result.ToArray();
		}
	}
}
