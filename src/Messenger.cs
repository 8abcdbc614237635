/*
 * Calls every listener added under a message name when that name is broadcast.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Parameterless listeners by message name.
/// </summary>
public static class Messenger {
	static Dictionary<string, Action> listeners = new Dictionary<string, Action> ();

	public static void AddListener(string name, Action listener){
		Action a;
		listeners.TryGetValue (name, out a);
		// For a new name a is null, and null plus listener gives just listener.
		listeners [name] = a + listener;
	}

	public static void RemoveListener(string name, Action listener){
		Action a;
		if (listeners.TryGetValue (name, out a)) {
			// Removing the last listener leaves null, which Broadcast checks for.
			listeners [name] = a - listener;
		}
	}

	public static void Broadcast(string name){
		Action a;
		if (listeners.TryGetValue (name, out a) && a != null) {
			a ();
		}
	}
}
