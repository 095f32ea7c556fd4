using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// インスペクタ属性が扱う変数
/// One member path under a root object (usually a component): the root itself, a field of its
/// parent variable, or an element of a parent array/List. Values are read through the parent each
/// time, so a variable stays valid after its container changes.
/// </summary>
public class AttributeVariable
{
	const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>
	/// フィールド名. For an array/List element, its index as a string; empty for the root.
	/// </summary>
	public readonly string name;

	/// <summary>
	/// 宣言された型
	/// </summary>
	public readonly Type type;

	/// <summary>
	/// 複合型(配列, List, Serializableなクラス)ならtrue
	/// </summary>
	public readonly bool isGeneric;

	/// <summary>
	/// 親(ルートならnull)
	/// </summary>
	readonly AttributeVariable parent;

	/// <summary>
	/// ルートの値
	/// </summary>
	object root;

	/// <summary>
	/// 対象フィールド(要素ならnull)
	/// </summary>
	readonly FieldInfo fieldInfo;

	/// <summary>
	/// 要素番号(フィールドなら-1)
	/// </summary>
	readonly int index = -1;

	/// <summary>
	/// ルート変数を作成する
	/// </summary>
	/// <param name="root">対象オブジェクト(主にコンポーネント)</param>
	public AttributeVariable(object root)
	{
		if ( root == null )
		{
			throw new ArgumentNullException("root");
		}
		this.root = root;
		this.name = string.Empty;
		this.type = root.GetType();
		this.isGeneric = IsGenericType(type);
	}

	/// <summary>
	/// フィールドの変数
	/// </summary>
	AttributeVariable(AttributeVariable parent, FieldInfo fieldInfo)
	{
		this.parent = parent;
		this.fieldInfo = fieldInfo;
		this.name = fieldInfo.Name;
		this.type = fieldInfo.FieldType;
		this.isGeneric = IsGenericType(type);
	}

	/// <summary>
	/// 配列/Listの要素の変数
	/// </summary>
	AttributeVariable(AttributeVariable parent, int index, Type elementType)
	{
		this.parent = parent;
		this.index = index;
		this.name = index.ToString();
		this.type = elementType;
		this.isGeneric = IsGenericType(type);
	}

	/// <summary>
	/// 値. Writing into a struct container also writes the container back to its parent.
	/// </summary>
	public object Value
	{
		get
		{
			if ( parent == null )
			{
				return root;
			}
			object container = GetContainer();
			if ( fieldInfo != null )
			{
				return fieldInfo.GetValue(container);
			}
			return ((IList)container)[index];
		}
		set
		{
			if ( parent == null )
			{
				root = value;
				return;
			}
			object container = GetContainer();
			if ( fieldInfo != null )
			{
				fieldInfo.SetValue(container, value);
			}
			else
			{
				((IList)container)[index] = value;
			}
			// A boxed struct was changed, not the original
			if ( container != null && container.GetType().IsValueType )
			{
				parent.Value = container;
			}
		}
	}

	/// <summary>
	/// パスで変数を探す
	/// Segments are split by '/': ".." is the parent, a number an element, anything else a field
	/// (any visibility, searched up the base types). Example: "../mask" is the sibling field mask.
	/// </summary>
	/// <param name="path">パス</param>
	/// <returns>見つかった変数. Throws ArgumentException when a segment does not resolve.</returns>
	public AttributeVariable Find(string path)
	{
		AttributeVariable current = this;
		foreach ( string segment in (path ?? string.Empty).Split('/') )
		{
			current = current.Step(segment, path);
		}
		return current;
	}

	/// <summary>
	/// パスの関数を呼び出す
	/// All segments but the last resolve as in Find; the last names a method (any visibility,
	/// searched up the base types) on that variable's Value. A method taking one more
	/// AttributeVariable first parameter than args gets this variable, so "../IsVisible" reaches
	/// IsVisible(AttributeVariable).
	/// </summary>
	/// <param name="path">パス</param>
	/// <param name="args">引数</param>
	/// <returns>戻り値. null or void gives default(T); args == null counts as no arguments.</returns>
	public T Invoke<T>(string path, params object[] args)
	{
		if ( args == null )
		{
			args = new object[] { };
		}
		string methodPath = path ?? string.Empty;
		int split = methodPath.LastIndexOf('/');
		AttributeVariable target = (split < 0) ? this : Find(methodPath.Substring(0, split));
		string methodName = methodPath.Substring(split + 1);

		object owner = target.Value;
		Type ownerType = (owner != null) ? owner.GetType() : target.type;

		object[] withSelf = new object[args.Length + 1];
		withSelf[0] = this;
		Array.Copy(args, 0, withSelf, 1, args.Length);

		MethodInfo method = FindMethod(ownerType, methodName, args);
		object[] callArgs = args;
		if ( method == null )
		{
			method = FindMethod(ownerType, methodName, withSelf);
			callArgs = withSelf;
		}
		if ( method == null )
		{
			throw new MissingMethodException(ownerType.FullName, methodName + " (path \"" + path + "\")");
		}
		if ( !method.IsStatic && owner == null )
		{
			throw new InvalidOperationException("AttributeVariable: \"" + path + "\" has no object to call on.");
		}

		object result;
		try
		{
			result = method.Invoke(method.IsStatic ? null : owner, callArgs);
		}
		catch ( TargetInvocationException e )
		{
			// Rethrow what the method threw, keeping its stack trace
			ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
			throw;
		}
		return (result == null) ? default(T) : (T)result;
	}

	/// <summary>
	/// パスの一段を辿る
	/// </summary>
	AttributeVariable Step(string segment, string path)
	{
		// Empty and "." segments stay in place
		if ( segment.Length == 0 || segment == "." )
		{
			return this;
		}
		if ( segment == ".." )
		{
			if ( parent == null )
			{
				throw new ArgumentException("AttributeVariable: \"" + path + "\" goes above the root.", "path");
			}
			return parent;
		}

		object value = Value;
		int elementIndex;
		if ( int.TryParse(segment, out elementIndex) )
		{
			if ( !(value is IList) )
			{
				throw new ArgumentException("AttributeVariable: \"" + segment + "\" in \"" + path + "\" is not an element of an array or List.", "path");
			}
			return new AttributeVariable(this, elementIndex, ElementType(value.GetType()));
		}

		Type ownerType = (value != null) ? value.GetType() : type;
		FieldInfo childField = FindField(ownerType, segment);
		if ( childField == null )
		{
			throw new ArgumentException("AttributeVariable: no field \"" + segment + "\" in " + ownerType.FullName + " (path \"" + path + "\").", "path");
		}
		return new AttributeVariable(this, childField);
	}

	/// <summary>
	/// 親の値(このフィールド/要素を持つオブジェクト)
	/// </summary>
	object GetContainer()
	{
		object container = parent.Value;
		if ( container == null && !(fieldInfo != null && fieldInfo.IsStatic) )
		{
			throw new InvalidOperationException("AttributeVariable: the container of \"" + name + "\" is null.");
		}
		return container;
	}

	/// <summary>
	/// 基底クラスまで遡ってフィールドを探す
	/// </summary>
	static FieldInfo FindField(Type ownerType, string fieldName)
	{
		for ( Type t = ownerType; t != null; t = t.BaseType )
		{
			FieldInfo info = t.GetField(fieldName, MemberFlags);
			if ( info != null )
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// 基底クラスまで遡って、引数が合う関数を探す
	/// </summary>
	static MethodInfo FindMethod(Type ownerType, string methodName, object[] args)
	{
		for ( Type t = ownerType; t != null; t = t.BaseType )
		{
			foreach ( MethodInfo info in t.GetMethods(MemberFlags) )
			{
				if ( info.Name == methodName && !info.ContainsGenericParameters && IsMatch(info.GetParameters(), args) )
				{
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 引数が引数リストに渡せるか
	/// </summary>
	static bool IsMatch(ParameterInfo[] parameters, object[] args)
	{
		if ( parameters.Length != args.Length )
		{
			return (false);
		}
		for ( int i = 0; i < parameters.Length; ++i )
		{
			Type parameterType = parameters[i].ParameterType;
			if ( args[i] == null )
			{
				// null fits a reference or Nullable parameter only
				if ( parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null )
				{
					return (false);
				}
			}
			else if ( !parameterType.IsInstanceOfType(args[i]) )
			{
				return (false);
			}
		}
		return (true);
	}

	/// <summary>
	/// 配列/Listの要素型
	/// </summary>
	static Type ElementType(Type listType)
	{
		if ( listType.IsArray )
		{
			return listType.GetElementType();
		}
		for ( Type t = listType; t != null; t = t.BaseType )
		{
			if ( t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) )
			{
				return t.GetGenericArguments()[0];
			}
		}
		return typeof(object);
	}

	/// <summary>
	/// 複合型か: an array, a List, or a [Serializable] class that is not string or a UnityEngine.Object
	/// </summary>
	static bool IsGenericType(Type t)
	{
		if ( t.IsArray )
		{
			return (true);
		}
		if ( t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) )
		{
			return (true);
		}
		if ( !t.IsClass || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) )
		{
			return (false);
		}
		return t.IsDefined(typeof(SerializableAttribute), false);
	}
}
