/*
 * A serializable value that uses its own variable field unless freeValue names an entry. In that
 * case, reads and writes go to the shared FreeValue store under that name.
 */
using UnityEngine;

[System.Serializable]
[CallFunction("/DrawVariable")]
public class FreeValueVariable<T>
{
    public FreeValueVariable()
	{
        
	}

    [SerializeField]
    protected string    freeValue;

    [SerializeField]
    protected T			variable = default(T);
   
	public T Value
    {
        get
		{
			// For named values, FreeValue.Get converts string, float and int types and returns
			// default(T) when the name is absent.
			return IsFreeValue ? FreeValue.Get<T>(freeValue) : variable;
        }
        set
		{
			if(IsFreeValue)
			{
				// Passing null to a reference-typed value removes the named entry from FreeValue.
				FreeValue.Set<T>(freeValue, value);
			}
			else
			{
				variable = value;
			}
        }
    }

	public bool IsFreeValue
	{
		get { return string.IsNullOrEmpty(freeValue) == false; }
	}

	/// <summary>
	/// Gets the name of the free value.
	/// </summary>
	/// <value>The name of the free value.</value>
	public string FreeValueName
	{
		get{ return freeValue; }
	}

	protected virtual string[] FreeValueNames
	{
		get { return FreeValueDefine.GetNames(); }
	}

	protected void DrawVariable(AttributeVariable variable)
	{
	}

	private void ContextCallback(object userData)
	{
	}
}
