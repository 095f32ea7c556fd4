/*
 * Provides an initialization flag, a page type field and empty setup and cancel hooks.
 */
using UnityEngine;

public class DummyInitializer : FU2Behaviour
{
	public static	bool	isInitialized = false;

	public int		pageType	= 0;

	protected override void OnAwake()
	{
	}

	public static void Cancel()
	{
	}

	public static void Setup()
	{
	}
}
