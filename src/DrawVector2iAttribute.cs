/*
 * Chooses whether a Vector2i member is drawn as a position or a size, and can carry a fixed
 * Vector2i built from a given x and y. IsReplace requests replacement drawing for every variable.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DrawVector2iAttribute : Attribute, IAttributeReplaceDrawing
{
	public enum DrawType
	{
		Position,
		Size,
	}
	public DrawType		drawType;
	public Vector2i		overrideVector2i;

	public DrawVector2iAttribute(DrawType drawType = DrawType.Position)
	{
		this.drawType = drawType;
		// Null here means no override; only the (x, y) constructor supplies one.
		this.overrideVector2i = null;
	}
	public DrawVector2iAttribute(int x, int y, DrawType drawType = DrawType.Position)
	{
		this.drawType = drawType;
		this.overrideVector2i = new Vector2i(x, y);
	}

	/// <summary>
	/// Editor制御
	/// </summary>
	public bool IsReplace(AttributeVariable variable)
	{
		return (true);
	}
	public void DrawReplace(AttributeVariable variable)
	{
	}

	/// <summary>
	/// Returns a new Vector2i from x and y unchanged, ignoring content and drawType.
	/// </summary>
	public Vector2i Draw( int x, int y, GUIContent content )
	{
		return new Vector2i(x, y);
	}
}
