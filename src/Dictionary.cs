/*
 * Gives Dictionary-style access over a dictionary built from a serialized key/value array. Each
 * subclass stores an array for one value type and passes it to CreateDictionary from
 * GetDictionary. The dictionary is built on first access and reused after that, so later Add or
 * Remove calls change only the runtime dictionary, not the array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Serialized dictionary.
/// </summary>
[Serializable]
public abstract class SerializedDictionary<TValue>
{
	[Serializable]
	public class KeyValue
	{
		public string key;
		public TValue value;
	}

	/// <summary>
	/// Null until the first member access triggers CreateDictionary.
	/// </summary>
	Dictionary<string, TValue> dictionary;

	protected abstract Dictionary<string, TValue> GetDictionary();

	public	int						Count	{ get { return GetDictionary().Count;	} }
	public	Dictionary<string, TValue>.KeyCollection	Keys	{ get { return GetDictionary().Keys;	} }
	public	Dictionary<string, TValue>.ValueCollection	Values	{ get { return GetDictionary().Values;	} }

	public TValue this[string key]
	{
		// The getter throws KeyNotFoundException for a missing key, while the setter adds the key
		// or overwrites its value.
		get { return GetDictionary()[key];		}
		set { GetDictionary()[key] = value;	}
	}

	public void Add(string key, TValue value)
	{
		// Throws ArgumentException if the key is already present.
		GetDictionary().Add(key, value);
	}

	public void Clear()
	{
		GetDictionary().Clear();
	}

	public bool ContainsKey(string key)
	{
		return GetDictionary().ContainsKey(key);
	}

	public bool ContainsValue(TValue value)
	{
		return GetDictionary().ContainsValue(value);
	}

	public bool Remove(string key)
	{
		return GetDictionary().Remove(key);
	}

	/// <summary>
	/// Empty keys and repeated keys are logged and skipped, so the first entry wins. For example,
	/// keys "a", "a" and "" yield one entry, "a".
	/// </summary>
	protected Dictionary<string, TValue> CreateDictionary<T>(T[] serializedList) where T : KeyValue
	{
		if (dictionary == null)
		{
			dictionary = new Dictionary<string, TValue>();

			foreach (var element in serializedList)
			{
				if (string.IsNullOrEmpty(element.key))
				{
					Debug.LogError(element.key + "is null empty.\n");
				}
				else if (dictionary.ContainsKey(element.key))
				{
					Debug.LogError(element.key + " is already contained in dictionary.\n");
				}
				else
				{
					dictionary.Add(element.key, element.value);
				}
			}
		}

		return dictionary;
	}
}

[Serializable]
public class StringDictionary : SerializedDictionary<string>
{
	[Serializable]
	public class StringKeyValue : KeyValue
	{
	}

	[DictionaryList]
	public StringKeyValue[] DictionaryList = new StringKeyValue[0];

	/// <summary>
	/// Each subclass supplies its own array here, which ties the typed pair class to the shared
	/// cache.
	/// </summary>
	protected override Dictionary<string, string> GetDictionary()
	{
		return CreateDictionary<StringKeyValue>(DictionaryList);
	}
}

[Serializable]
public class IntDictionary : SerializedDictionary<int>
{
	[Serializable]
	public class IntKeyValue : KeyValue
	{
	}

	[DictionaryList]
	public IntKeyValue[] DictionaryList = new IntKeyValue[0];
	
	protected override Dictionary<string, int> GetDictionary()
	{
		return CreateDictionary<IntKeyValue>(DictionaryList);
	}
}

[Serializable]
public class FloatDictionary : SerializedDictionary<float>
{
	[Serializable]
	public class FloatKeyValue : KeyValue
	{
	}

	[DictionaryList]
	public FloatKeyValue[] DictionaryList = new FloatKeyValue[0];

	protected override Dictionary<string, float> GetDictionary()
	{
		return CreateDictionary<FloatKeyValue>(DictionaryList);
	}
}

[Serializable]
public class GameObjectDictionary : SerializedDictionary<GameObject>
{
	[Serializable]
	public class GameObjectKeyValue : KeyValue
	{
	}

	[DictionaryList]
	public GameObjectKeyValue[] DictionaryList = new GameObjectKeyValue[0];
	
	protected override Dictionary<string, GameObject> GetDictionary()
	{
		return CreateDictionary<GameObjectKeyValue>(DictionaryList);
	}
}
