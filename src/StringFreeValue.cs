/*
 * A string FreeValueVariable that lists its names from FreeValueDefine.GetTextNames. The
 * constructor argument sets the local text used when no name is set.
 */
using UnityEngine;

[System.Serializable]
public class StringFreeValue : FreeValueVariable<string>
{
    public StringFreeValue()
    {
        
    }

    public StringFreeValue(string variable)
    {
        this.variable = variable;
    }

	protected override string[] FreeValueNames
	{
		get { return FreeValueDefine.GetTextNames(); }
	}
}
