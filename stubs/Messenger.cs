/*
 * Stand-in for the Messenger script (a message bus keyed by message name) the game's parts talk
 * through. Broadcasts are synchronous and reach the listeners registered at that moment; nobody
 * listening is fine, a listener with other argument types than the broadcast throws.
 * Stand-in only: Cleanup() removes every listener (tests).
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public static class Messenger {
	static Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Remove(eventType, handler); }

	public static void Broadcast(string eventType) {
		foreach (Delegate d in Snapshot(eventType)) {
			As<Callback>(eventType, d)();
		}
	}

	public static void Broadcast<T>(string eventType, T arg1) {
		foreach (Delegate d in Snapshot(eventType)) {
			As<Callback<T>>(eventType, d)(arg1);
		}
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2) {
		foreach (Delegate d in Snapshot(eventType)) {
			As<Callback<T, U>>(eventType, d)(arg1, arg2);
		}
	}

	public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3) {
		foreach (Delegate d in Snapshot(eventType)) {
			As<Callback<T, U, V>>(eventType, d)(arg1, arg2, arg3);
		}
	}

	public static void Cleanup() {
		listeners.Clear();
	}

	static void Add(string eventType, Delegate handler) {
		List<Delegate> list;
		if (!listeners.TryGetValue(eventType, out list)) {
			list = new List<Delegate>();
			listeners[eventType] = list;
		}
		list.Add(handler);
	}

	static void Remove(string eventType, Delegate handler) {
		List<Delegate> list;
		if (listeners.TryGetValue(eventType, out list)) {
			list.Remove(handler);
		}
	}

	static Delegate[] Snapshot(string eventType) {
		List<Delegate> list;
		return listeners.TryGetValue(eventType, out list) ? list.ToArray() : new Delegate[0];
	}

	static D As<D>(string eventType, Delegate d) where D : Delegate {
		D callback = d as D;
		if (callback == null) {
			throw new InvalidOperationException(string.Format("Broadcasting message \"{0}\" as {1}, but a listener is a {2}.", eventType, typeof(D), d.GetType()));
		}
		return callback;
	}
}
