/*
 * Broadcasts events by string name. All listeners for a name are chained into one multicast
 * delegate. A broadcast casts that delegate to the callback shape matching its type arguments and
 * invokes it. It does nothing when the name has no listeners or was registered with a different
 * signature. Before each broadcast, handlers whose target is a destroyed Unity object are pruned
 * from the table.
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T> (T arg1);
public delegate void Callback<T, U> (T arg1, U arg2);
public delegate void Callback<T, U, V> (T arg1, U arg2, V arg3);

//按名字广播消息给所有监听者
static public class Messenger {
	private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	static public void AddListener<T>(string eventType, Callback<T> handler) {
		addListener(eventType, handler);
	}

	static public void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) {
		addListener(eventType, handler);
	}

	static public void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) {
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d)) {
			eventTable[eventType] = Delegate.Remove(d, handler);
		}
	}

	static public void Broadcast<T>(string eventType, T arg1) {
		Callback<T> callback = getListeners(eventType) as Callback<T>;
		if (callback != null) {
			callback(arg1);
		}
	}

	static public void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3) {
		Callback<T, U, V> callback = getListeners(eventType) as Callback<T, U, V>;
		if (callback != null) {
			callback(arg1, arg2, arg3);
		}
	}

	//去掉已销毁物体的监听（换场景后留下的）
	static private Delegate getListeners(string eventType) {
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		if (d != null) {
			foreach (Delegate handler in d.GetInvocationList()) {
				// A destroyed UnityEngine.Object compares equal to null through Unity's overloaded
				// operator even though the reference is still held. That is how handlers left over
				// from an unloaded object are detected.
				if (handler.Target is UnityEngine.Object && (UnityEngine.Object)handler.Target == null) {
					d = Delegate.Remove(d, handler);
				}
			}
			eventTable[eventType] = d;
		}
		return d;
	}

	static private void addListener(string eventType, Delegate handler) {
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		// Delegate.Combine with a null first argument returns the handler alone, so the first
		// listener for a name needs no special case.
		eventTable[eventType] = Delegate.Combine(d, handler);
	}
}
