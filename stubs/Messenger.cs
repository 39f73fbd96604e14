// Stand-in for the "Advanced C# Messenger" (Unity wiki): a string-keyed message bus, 0 to 3 typed arguments.
// Each argument signature has its own table; a broadcast invokes the listeners present when it starts.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

static internal class MessengerTable
{
	/// <summary>
	/// Each argument signature gets its own table, so one name can hold listeners of different
	/// signatures; the wiki messenger keeps a single table and throws on a signature mismatch.
	/// </summary>
	static readonly List<Dictionary<string, Delegate>> s_All = new List<Dictionary<string, Delegate>>();

	static public Dictionary<string, Delegate> Create()
	{
		Dictionary<string, Delegate> table = new Dictionary<string, Delegate>();
		s_All.Add(table);
		return table;
	}

	static public void Clear()
	{
		foreach (Dictionary<string, Delegate> table in s_All)
			table.Clear();
	}

	static public void Add(Dictionary<string, Delegate> table, string name, Delegate handler)
	{
		Delegate d;
		table.TryGetValue(name, out d);
		table[name] = Delegate.Combine(d, handler);
	}

	static public void Remove(Dictionary<string, Delegate> table, string name, Delegate handler)
	{
		Delegate d;
		// Removing a listener for a name that has none is ignored here; the wiki messenger throws
		// a ListenerException.
		if (!table.TryGetValue(name, out d))
			return;
		d = Delegate.Remove(d, handler);
		if (d == null)
			table.Remove(name);
		else
			table[name] = d;
	}

	// The listeners of this moment (delegates are immutable, so changes during the broadcast don't touch it).
	static public T Get<T>(Dictionary<string, Delegate> table, string name, MessengerMode mode) where T : Delegate
	{
		Delegate d;
		if (table.TryGetValue(name, out d))
			return (T)d;
		if (mode == MessengerMode.REQUIRE_LISTENER)
			Host.Print("warning", "Messenger: no listener for " + name);
		return null;
	}
}

static public class Messenger
{
	static readonly Dictionary<string, Delegate> s_Table = MessengerTable.Create();

	static public void Cleanup() { MessengerTable.Clear(); }
	static public void AddListener(string name, Action handler) { MessengerTable.Add(s_Table, name, handler); }
	static public void RemoveListener(string name, Action handler) { MessengerTable.Remove(s_Table, name, handler); }
	static public void Broadcast(string name) { Broadcast(name, MessengerMode.REQUIRE_LISTENER); }
	static public void Broadcast(string name, MessengerMode mode) { MessengerTable.Get<Action>(s_Table, name, mode)?.Invoke(); }
}

static public class Messenger<T>
{
	static readonly Dictionary<string, Delegate> s_Table = MessengerTable.Create();

	static public void AddListener(string name, Action<T> handler) { MessengerTable.Add(s_Table, name, handler); }
	static public void RemoveListener(string name, Action<T> handler) { MessengerTable.Remove(s_Table, name, handler); }
	static public void Broadcast(string name, T arg1) { Broadcast(name, arg1, MessengerMode.REQUIRE_LISTENER); }
	static public void Broadcast(string name, T arg1, MessengerMode mode) { MessengerTable.Get<Action<T>>(s_Table, name, mode)?.Invoke(arg1); }
}

static public class Messenger<T, U>
{
	static readonly Dictionary<string, Delegate> s_Table = MessengerTable.Create();

	static public void AddListener(string name, Action<T, U> handler) { MessengerTable.Add(s_Table, name, handler); }
	static public void RemoveListener(string name, Action<T, U> handler) { MessengerTable.Remove(s_Table, name, handler); }
	static public void Broadcast(string name, T arg1, U arg2) { Broadcast(name, arg1, arg2, MessengerMode.REQUIRE_LISTENER); }
	static public void Broadcast(string name, T arg1, U arg2, MessengerMode mode) { MessengerTable.Get<Action<T, U>>(s_Table, name, mode)?.Invoke(arg1, arg2); }
}

static public class Messenger<T, U, V>
{
	static readonly Dictionary<string, Delegate> s_Table = MessengerTable.Create();

	static public void AddListener(string name, Action<T, U, V> handler) { MessengerTable.Add(s_Table, name, handler); }
	static public void RemoveListener(string name, Action<T, U, V> handler) { MessengerTable.Remove(s_Table, name, handler); }
	static public void Broadcast(string name, T arg1, U arg2, V arg3) { Broadcast(name, arg1, arg2, arg3, MessengerMode.REQUIRE_LISTENER); }
	static public void Broadcast(string name, T arg1, U arg2, V arg3, MessengerMode mode) { MessengerTable.Get<Action<T, U, V>>(s_Table, name, mode)?.Invoke(arg1, arg2, arg3); }
}
