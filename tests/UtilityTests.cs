/*
 * Tests standalone helpers: string encryption, draggable panel cursors, screen-ratio camera
 * fitting, Japan and Unix time conversion, and a serialized dictionary. Tests that build
 * GameObjects or change the Screen size undo this in finally, so later tests see the original
 * scene and screen. Set reaches fields of any visibility through reflection so that components can
 * be wired without public setters.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class UtilityTests
{
	/// <summary>
	/// Sets a field by name. For enum fields the value is given as the member's name and parsed, so
	/// callers pass "Right" rather than the enum value. GetField returns null for an unknown name,
	/// and SetValue then throws.
	/// </summary>
	static void Set(object c, string field, object value)
	{
		FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)value) : value);
	}

	[Fact]
	public void CryptGivesTheTextBackOnlyWithItsPassword()
	{
		string secret = Crypt.Encrypt("走れ 123", "password");
		Assert.NotEqual("走れ 123", secret);
		Assert.Equal("走れ 123", Crypt.Decrypt(secret, "password"));
		string wrong;
		// A wrong password may either throw or return other text. Both count as failure here, with
		// null standing for the throw.
		try { wrong = Crypt.Decrypt(secret, "passw0rd"); }
		catch (CryptographicException) { wrong = null; }
		Assert.NotEqual("走れ 123", wrong);
	}

	[Fact]
	public void CryptGivesEqualTextsDifferentCiphertexts()
	{
		// The same text and password give different ciphertexts, so the output is not fixed by its
		// inputs, yet each one still decrypts.
		string first = Crypt.Encrypt("走れ 123", "password"), second = Crypt.Encrypt("走れ 123", "password");
		Assert.NotEqual(first, second);
		Assert.Equal("走れ 123", Crypt.Decrypt(second, "password"));
	}

	[Fact]
	public void APanelCursorHidesAtItsOwnEdgeOnly()
	{
		var panel = new GameObject("cursor panel");
		var draggable = panel.AddComponent<UIDraggablePanel>();
		var clip = panel.AddComponent<UIPanel>();
		GameObject Cursor(string horizontal, string vertical)
		{
			var cursor = new GameObject("cursor").AddComponent<DraggablePanelCursor>();
			cursor.transform.parent = panel.transform;
			var shown = new GameObject("shown");
			Set(cursor, "targetDraggalbePanel", draggable);
			Set(cursor, "enableObject", shown);
			Set(cursor, "horizontalType", horizontal);
			Set(cursor, "verticalType", vertical);
			return shown;
		}
		// Two cursors on one panel, one at the right edge and one at the top, each toggling its
		// own shown object.
		GameObject right = Cursor("Right", "Center"), top = Cursor("Center", "Top");
		try
		{
			// Edges come as x=left, y=top, z=right, w=bottom.
			clip.clipRange = new Vector4(0f, 1f, 0f, 0f);
			// A zero move makes the cursors check the clip edges again. At the top edge, only the
			// top cursor hides.
			draggable.MoveRelative(Vector3.zero);
			Assert.True(right.activeSelf);
			Assert.False(top.activeSelf);

			// Now the right edge is reached: the right cursor hides and the top one shows again.
			clip.clipRange = new Vector4(0f, 0f, 1f, 0f);
			draggable.MoveRelative(Vector3.zero);
			Assert.False(right.activeSelf);
			Assert.True(top.activeSelf);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(panel);
			UnityEngine.Object.DestroyImmediate(right);
			UnityEngine.Object.DestroyImmediate(top);
		}
	}

	[Fact]
	public void ASolidRatioKeepMovesTheCameraViewportWhenTheScreenWidens()
	{
		var root = new GameObject("screen size root");
		var size = root.AddComponent<UIRootScreenSize>();
		size.ratioKeep = ApplicationDefine.RatioKeep.AutoSolid;
		size.screenSize = new Vector2i(640, 1136);
		var cameraObject = new GameObject("camera");
		cameraObject.transform.parent = root.transform;
		Camera camera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<UICamera>();
		int width = Screen.width, height = Screen.height;
		try
		{
			Screen.width = 640;
			Screen.height = 1136;
			// At the design size the camera fills the whole screen width.
			Assert.True(size.Calculate());
			Assert.Equal(1f, camera.rect.width);

			// Twice as wide: the design height fills the screen, with a band on each side.
			Screen.width = 1280;
			Assert.True(size.Calculate());
			// The 640x1136 design keeps height 1136, so it stays 640 wide on a 1280 screen. The
			// width is 640 / 1280 = 0.5, leaving (1 - 0.5) / 2 = 0.25 on each side.
			Assert.Equal(0.25f, camera.rect.x);
			Assert.Equal(0.5f, camera.rect.width);
		}
		finally
		{
			Screen.width = width;
			Screen.height = height;
			UnityEngine.Object.DestroyImmediate(root);
		}
	}

	[Fact]
	public void JapanAndUnixTimeConvertAKnownInstantBothWays()
	{
		// 2014-04-01 00:00 in Japan is 2014-03-31 15:00 UTC, 1396278000 seconds after the epoch.
		Assert.Equal(new DateTime(2014, 4, 1, 0, 0, 0), JapanTime.ToDateTime(1396278000));
		// JapanTime works on unspecified local times nine hours ahead of the UTC values that
		// UnixTime takes and returns.
		Assert.Equal(1396278000, JapanTime.ToUnixTime(new DateTime(2014, 4, 1, 0, 0, 0)));
		Assert.Equal("2014/04/01 00:00:00", JapanTime.ToTimestamp(new DateTime(2014, 3, 31, 15, 0, 0, DateTimeKind.Utc)));
		Assert.Equal(new DateTime(2014, 3, 31, 15, 0, 0, DateTimeKind.Utc), UnixTime.ToDateTime(1396278000));
		Assert.Equal(1396278000, UnixTime.ToUnixTime(new DateTime(2014, 3, 31, 15, 0, 0, DateTimeKind.Utc)));
	}

	[Fact]
	public void ASerializedDictionaryAnswersTheKeysOfItsArray()
	{
		var dictionary = new IntDictionary { DictionaryList = new[]
		{
			new IntDictionary.IntKeyValue { key = "coin", value = 100 },
			new IntDictionary.IntKeyValue { key = "seal", value = 5 },
			new IntDictionary.IntKeyValue { key = "coin", value = 7 },
		} };
		// The duplicate "coin" entry is not counted twice, and the first one's value, 100, is the
		// one returned.
		Assert.Equal(2, dictionary.Count);
		Assert.Equal(100, dictionary["coin"]);
		Assert.True(dictionary.ContainsKey("seal"));
		Assert.False(dictionary.ContainsKey("heart"));
	}
}
