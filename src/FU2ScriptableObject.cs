/*
 * Loads a settings asset by its type name, either from Resources or from the asset bundle a
 * subclass names. A throwaway instance exists only to read the virtual AssetBundleName. The
 * generic Instance caches the result in play mode but reloads on every access outside it.
 */
using UnityEngine;

public abstract class FU2ScriptableObject : ScriptableObject
{
	protected virtual string AssetBundleName { get { return null; } }

	public static FU2ScriptableObject Load(System.Type type)
	{
		FU2ScriptableObject instance = ScriptableObject.CreateInstance(type) as FU2ScriptableObject;
		FU2ScriptableObject load = null;
		if (instance.AssetBundleName == null) {
			load = Resources.Load(type.Name, type) as FU2ScriptableObject;
		} else {
			load = AssetManager.Load<FU2ScriptableObject>( instance.AssetBundleName, type.Name );
		}
		Object.DestroyImmediate(instance);
		return load;
	}
}

public abstract class FU2ScriptableObject<T> : FU2ScriptableObject where T : FU2ScriptableObject<T>
{
	// アクセサメソッドはオーバーライドしない想定なので,staticをつける．
	private static T instance;
	
	public static T Instance
	{
		get 
		{
			if (instance == null || Application.isPlaying == false) {
				instance = (T)(Load(typeof(T)));
			}

			return instance;
		}
	}

	public static void ClearInstance()
	{
		instance = null;
	}
}
