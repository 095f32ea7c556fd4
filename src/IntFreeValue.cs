/*
 * An int FreeValueVariable that lists its names from FreeValueDefine.GetIntNames and can start
 * with a fixed value.
 */
using UnityEngine;

[System.Serializable]
public class IntFreeValue : FreeValueVariable<int>
{
    public IntFreeValue()
    {

    }

    public IntFreeValue(int variable)
    {
        this.variable = variable;
    }

	protected override string[] FreeValueNames
	{
		get { return FreeValueDefine.GetIntNames(); }
	}
}
