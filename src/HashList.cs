/*
 * A serializable list whose items can be found by key with a linear search. Each lookup works out
 * every item's key in turn. An item that is a HashKeyObject supplies its own HashKey. Otherwise
 * the key is the first field marked HashListKeyAttribute, and failing that, the item's hash code.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// キーで引けるリスト
/// キーはHashKeyObject.HashKey、または[HashListKey]のフィールド
/// </summary>
[System.Serializable]
public class HashList<T> : IEnumerable<T>
{
	public List<T> list = new List<T>();

	public T this[object key]
	{
		get
		{
			foreach (T item in list)
			{
				// The static Equals compares boxed keys by value, so an int key matches a
				// separately boxed equal int.
				if (Equals(KeyOf(item), key)) return item;
			}
			throw new KeyNotFoundException(typeof(T).Name + ": " + key);
		}
	}

	public bool Contains(object key)
	{
		foreach (T item in list)
		{
			if (Equals(KeyOf(item), key)) return true;
		}
		return false;
	}

	static object KeyOf(T item)
	{
		HashKeyObject hashKeyObject = item as HashKeyObject;
		if (hashKeyObject != null) return hashKeyObject.HashKey;
		// Fields are read through reflection on every lookup, and only the first marked field
		// found is used.
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (field.IsDefined(typeof(HashListKeyAttribute), true)) return field.GetValue(item);
		}
		return item.GetHashCode();
	}

	public IEnumerator<T> GetEnumerator()
	{
		return list.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return list.GetEnumerator();
	}
}
