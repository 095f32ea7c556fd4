using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// インスペクタ属性が扱う変数
/// ルートのオブジェクト(主にコンポーネント)、親の変数のフィールド、または親の配列/Listの要素。
/// 値は毎回親から読むので、親が変わっても使える。
/// </summary>
public class AttributeVariable
{
	const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>フィールド名(要素なら番号、ルートなら空)</summary>
	public readonly string name;

	/// <summary>宣言された型</summary>
	public readonly Type type;

	/// <summary>複合型(配列, List, Serializableなクラス)ならtrue</summary>
	public readonly bool isGeneric;

	readonly AttributeVariable parent;
	readonly FieldInfo fieldInfo;
	readonly int index = -1;
	object root;

	public AttributeVariable(object root)
	{
		this.root = root;
		this.name = string.Empty;
		this.type = root.GetType();
		this.isGeneric = IsGenericType(type);
	}

	AttributeVariable(AttributeVariable parent, FieldInfo fieldInfo, int index, Type type)
	{
		this.parent = parent;
		this.fieldInfo = fieldInfo;
		this.index = index;
		this.name = (fieldInfo != null) ? fieldInfo.Name : index.ToString();
		this.type = type;
		this.isGeneric = IsGenericType(type);
	}

	/// <summary>値(構造体の中を書き換えたら、その構造体を親に書き戻す)</summary>
	public object Value
	{
		get
		{
			if ( parent == null ) return root;
			object container = parent.Value;
			return (fieldInfo != null) ? fieldInfo.GetValue(container) : ((IList)container)[index];
		}
		set
		{
			if ( parent == null )
			{
				root = value;
				return;
			}
			object container = parent.Value;
			if ( fieldInfo != null ) fieldInfo.SetValue(container, value);
			else ((IList)container)[index] = value;
			if ( container != null && container.GetType().IsValueType ) parent.Value = container;
		}
	}

	/// <summary>
	/// パスで変数を探す
	/// '/'区切りで、".."は親、数字は要素、それ以外はフィールド(基底クラスまで)。例: "../mask" は隣のフィールド
	/// </summary>
	public AttributeVariable Find(string path)
	{
		AttributeVariable current = this;
		foreach ( string segment in path.Split('/') )
		{
			current = current.Step(segment, path);
		}
		return current;
	}

	/// <summary>
	/// パスの関数を呼び出す
	/// 最後の一段は関数名。引数が合わなければ、先頭にこの変数を加えて探す("../IsVisible" → IsVisible(AttributeVariable))
	/// </summary>
	public T Invoke<T>(string path, params object[] args)
	{
		args = args ?? new object[0];
		int split = path.LastIndexOf('/');
		AttributeVariable target = (split < 0) ? this : Find(path.Substring(0, split));
		string methodName = path.Substring(split + 1);
		object owner = target.Value;
		Type ownerType = (owner != null) ? owner.GetType() : target.type;

		object[] withSelf = new object[args.Length + 1];
		withSelf[0] = this;
		Array.Copy(args, 0, withSelf, 1, args.Length);

		object[] callArgs = args;
		MethodInfo method = FindMethod(ownerType, methodName, args);
		if ( method == null )
		{
			callArgs = withSelf;
			method = FindMethod(ownerType, methodName, withSelf);
		}
		if ( method == null )
		{
			throw new MissingMethodException(ownerType.FullName, methodName);
		}
		try
		{
			object result = method.Invoke(method.IsStatic ? null : owner, callArgs);
			return (result == null) ? default(T) : (T)result;
		}
		catch ( TargetInvocationException e )
		{
			// 呼び出した関数が投げたものをそのまま投げる
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	/// <summary>パスの一段を辿る</summary>
	AttributeVariable Step(string segment, string path)
	{
		if ( segment.Length == 0 || segment == "." ) return this;
		if ( segment == ".." )
		{
			if ( parent == null ) throw new ArgumentException("AttributeVariable: \"" + path + "\" goes above the root.", "path");
			return parent;
		}

		object value = Value;
		int elementIndex;
		if ( int.TryParse(segment, out elementIndex) && value is IList )
		{
			return new AttributeVariable(this, null, elementIndex, ElementType(value.GetType()));
		}
		Type ownerType = (value != null) ? value.GetType() : type;
		for ( Type t = ownerType; t != null; t = t.BaseType )
		{
			FieldInfo info = t.GetField(segment, MemberFlags);
			if ( info != null ) return new AttributeVariable(this, info, -1, info.FieldType);
		}
		throw new ArgumentException("AttributeVariable: no \"" + segment + "\" in " + ownerType.FullName + " (path \"" + path + "\").", "path");
	}

	/// <summary>基底クラスまで遡って、引数が合う関数を探す</summary>
	static MethodInfo FindMethod(Type ownerType, string methodName, object[] args)
	{
		for ( Type t = ownerType; t != null; t = t.BaseType )
		{
			foreach ( MethodInfo info in t.GetMethods(MemberFlags) )
			{
				if ( info.Name == methodName && !info.ContainsGenericParameters && IsMatch(info.GetParameters(), args) ) return info;
			}
		}
		return null;
	}

	/// <summary>引数を渡せるか(nullは参照型とNullableにだけ渡せる)</summary>
	static bool IsMatch(ParameterInfo[] parameters, object[] args)
	{
		if ( parameters.Length != args.Length ) return (false);
		for ( int i = 0; i < parameters.Length; ++i )
		{
			Type parameterType = parameters[i].ParameterType;
			bool fits = (args[i] == null)
				? !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null
				: parameterType.IsInstanceOfType(args[i]);
			if ( !fits ) return (false);
		}
		return (true);
	}

	/// <summary>配列/Listの要素型</summary>
	static Type ElementType(Type listType)
	{
		if ( listType.IsArray ) return listType.GetElementType();
		for ( Type t = listType; t != null; t = t.BaseType )
		{
			if ( t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ) return t.GetGenericArguments()[0];
		}
		return typeof(object);
	}

	/// <summary>複合型か: 配列、List、またはstringとUnityEngine.Object以外のSerializableなクラス</summary>
	static bool IsGenericType(Type t)
	{
		if ( t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ) return (true);
		if ( !t.IsClass || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) ) return (false);
		return t.IsDefined(typeof(SerializableAttribute), false);
	}
}
