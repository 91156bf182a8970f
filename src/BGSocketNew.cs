// TCP client: connects and reads on background threads; connect, data and drop reach the BGISocket in onUpdate.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public interface BGISocket
{
	void socketConnected();
	void socketConnectFail();
	void scoketDiconnected();
	void receiveData(byte[] receiveData);
}

public enum BGSocketState
{
	none,
	connecting,
	connected,
	connectFail,
	disconnected
}

public class BGSocketNew
{
	public string socketName;
	BGISocket handler;
	Socket socket;
	bool released;
	BGSocketState _state = BGSocketState.none;
	// Events from the background threads: the state they bring, with the bytes for data.
	readonly Queue<KeyValuePair<BGSocketState, byte[]>> events = new Queue<KeyValuePair<BGSocketState, byte[]>>();

	public BGSocketNew(BGISocket handler)
	{
		this.handler = handler;
	}

	public BGSocketState state { get { return _state; } }

	public bool Connected { get { return _state == BGSocketState.connected; } }

	public void connect(string host, int port)
	{
		disconnect();
		Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		socket = s;
		_state = BGSocketState.connecting;
		// a thread of its own: the link's blocking reads last as long as the link
		new Thread(() => run(s, host, port)) { IsBackground = true }.Start();
	}

	void run(Socket s, string host, int port)
	{
		try
		{
			s.Connect(host, port);
		}
		catch (Exception)
		{
			post(s, BGSocketState.connectFail, null);
			return;
		}
		post(s, BGSocketState.connected, null);
		byte[] buffer = new byte[8192];
		try
		{
			int n;
			while ((n = s.Receive(buffer)) > 0)
			{
				byte[] data = new byte[n];
				Array.Copy(buffer, data, n);
				post(s, BGSocketState.connected, data);
			}
		}
		catch (Exception)
		{
		}
		post(s, BGSocketState.disconnected, null);
	}

	void post(Socket s, BGSocketState st, byte[] data)
	{
		lock (events)
		{
			// Events of a socket already replaced or released are dropped.
			if (s == socket && !released) events.Enqueue(new KeyValuePair<BGSocketState, byte[]>(st, data));
		}
	}

	public void sendString(string msg)
	{
		if (!Connected) return;
		try
		{
			socket.Send(Encoding.UTF8.GetBytes(msg));
		}
		catch (Exception)
		{
			disconnect();
		}
	}

	public void onUpdate(float delta)
	{
		while (true)
		{
			KeyValuePair<BGSocketState, byte[]> e;
			lock (events)
			{
				if (released || events.Count == 0) return;
				e = events.Dequeue();
			}
			if (e.Value != null)
			{
				if (_state == BGSocketState.connected) handler.receiveData(e.Value);
				continue;
			}
			// A drop is told once, and only for a link that was up.
			if (e.Key == BGSocketState.disconnected && _state != BGSocketState.connected) continue;
			_state = e.Key;
			if (e.Key == BGSocketState.connected) handler.socketConnected();
			else if (e.Key == BGSocketState.connectFail) handler.socketConnectFail();
			else handler.scoketDiconnected();
		}
	}

	/// <summary>
	/// Closes the link; a link that was up reports the drop at the next onUpdate.
	/// </summary>
	public void disconnect()
	{
		Socket s;
		lock (events)
		{
			s = socket;
			if (s != null && _state == BGSocketState.connected) events.Enqueue(new KeyValuePair<BGSocketState, byte[]>(BGSocketState.disconnected, null));
			else if (s != null) _state = BGSocketState.disconnected;
			socket = null;
		}
		if (s != null) s.Close();
	}

	public void release()
	{
		lock (events)
		{
			released = true;
			events.Clear();
		}
		disconnect();
		handler = null;
	}
}
