using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自由変数.
/// ゲーム中の値を参照する用途を想定。
/// </summary>
public class FreeValue{

	/// <summary>
	/// Process-wide store shared by all scenes; values stay boxed as they were set.
	/// </summary>
	static Dictionary<string, object > data = new Dictionary<string, object >();
	static Dictionary<string, System.Action > changed = new Dictionary<string, System.Action >();

	public static string[] GetNames(){
		string[] names = new string[data.Count];
		int i = 0;
		foreach(string key in data.Keys){
			names[i] = key;
			++i;
		}

		return names;
	}

	public static T Get<T>(string name)
	{
		if(data.ContainsKey(name))
		{
			object element = null;
			// Only string, float and int are converted; any other T casts null, which throws for
			// value types.
			if(typeof(T) == typeof(string))
			{
				element = data[name].ToString();
			}
			else if(typeof(T) == typeof(float))
			{
				// Convert lets an int stored value be read as float and the other way round, e.g.
				// 3.7f read as int gives 4.
				element = System.Convert.ToSingle( data[name] );
			}
			else if(typeof(T) == typeof(int))
			{
				element = System.Convert.ToInt32( data[name] );
			}
			return (T) element;
		}
		return default(T);
	}

	public static void Set<T>(string name, T value)
	{
		// Setting null deletes the entry, which also fires its change callbacks.
		if(value == null)
		{
			Delete(name);
			return;
		}
		// Callbacks fire only on a real change; setting an equal value does nothing.
		if(data.ContainsKey(name) == false || data[name].Equals(value) == false)
		{
			data[name] = value;
			if(changed.ContainsKey(name) && changed[name] != null)
			{
				changed[name]();
			}
		}
	}

	/// <summary>
	/// Delete the value which has name.
	/// </summary>
	/// <param name="name">Name of Free value element.</param>
	public static void Delete(string name)
	{
		if(data.ContainsKey(name))
		{
			data.Remove(name);
			if(changed.ContainsKey(name) && changed[name] != null)
			{
				changed[name]();
			}
		}
	}

	/// <summary>
	/// Determines whether this data contains a value having the specified name.
	/// </summary>
	/// <returns><c>true</c> if this instance contains the specified name; otherwise, <c>false</c>.</returns>
	/// <param name="name">Name.</param>
	public static bool Contains(string name)
	{
		return data.ContainsKey(name);
	}

	/// <summary>
	/// Adds the callback to call when value of specified key changed.
	/// </summary>
	/// <param name="name">Name of variable you want to listen.</param>
	/// <param name="callback">Callback you want to execute.</param>
	public static void AddChanged(string name, System.Action callback)
	{
		// The entry is created with a null delegate first so that delegate combining has something
		// to add to.
		if(changed.ContainsKey(name) == false)	changed.Add(name, null);

		changed[name] = changed[name] + callback;
	}

	/// <summary>
	/// Removes the changed callback.
	/// </summary>
	/// <param name="name">Name of variable.</param>
	/// <param name="callback">Callback you want to remove.</param>
	public static void RemoveChanged(string name, System.Action callback)
	{
		if(changed.ContainsKey(name))
		{
			changed[name] = changed[name] - callback;
		}
	}

}
