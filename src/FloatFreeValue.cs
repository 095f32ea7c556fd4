/*
 * A float FreeValueVariable that lists its names from FreeValueDefine.GetNumberNames and can start
 * with a fixed value.
 */
using UnityEngine;

[System.Serializable]
public class FloatFreeValue : FreeValueVariable<float>
{
    public FloatFreeValue()
    {

    }

    public FloatFreeValue(float variable)
    {
        this.variable = variable;
    }

    protected override string[] FreeValueNames
	{
		get { return FreeValueDefine.GetNumberNames(); }
	}
}
