using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The inspector attributes' checks, run through AttributeVariable on the components that carry them.</summary>
public class AttributeTests
{
	/// <summary>
	/// The default is exactly at the four-character limit, so it passes, while "ABCDE" later fails.
	/// </summary>
	class Named : MonoBehaviour { [MaxChars(4)] public string code = "ABCD"; }

	static T Attribute<T>(object component, string field) where T : System.Attribute
	{
		return component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetCustomAttribute<T>();
	}

	[Fact]
	public void ClampsClampErrorChecksReportAndShowIfShowsAndHides()
	{
		var go = new GameObject("attributes");
		var timeScale = go.AddComponent<EventTimeScale>();
		var root = new AttributeVariable(timeScale);
		AttributeVariable priority = root.Find("priority"), scale = root.Find("timeScale");
		// 300 is out of range: the asserts expect false as the second argument to report it, and
		// true to leave the field clamped to 255.
		priority.Value = 300;
		Assert.True(Attribute<IntClampAttribute>(timeScale, "priority").IsError(priority, false));
		Assert.False(Attribute<IntClampAttribute>(timeScale, "priority").IsError(priority, true));
		Assert.Equal(255, timeScale.priority);
		scale.Value = -2f;
		Assert.True(Attribute<FloatClampAttribute>(timeScale, "timeScale").IsError(scale, false));
		Assert.False(Attribute<FloatClampAttribute>(timeScale, "timeScale").IsError(scale, true));
		Assert.Equal(0f, timeScale.timeScale);

		var showIf = Attribute<ShowIfPropertyAttribute>(timeScale, "timeScale");
		// timeScale stays hidden until type is set to Detail.
		Assert.False(showIf.IsVisible(scale, false));
		timeScale.type = EventTimeScale.ChangeType.Detail;
		Assert.True(showIf.IsVisible(scale, false));
		var render = go.AddComponent<OverrideRenderSettings>();
		var settings = new AttributeVariable(render);
		// With Fog and FogColor set, fogColor shows but fogMode stays hidden.
		settings.Find("useVariables").Value = OverrideRenderSettings.RenderSettingsVariables.Fog | OverrideRenderSettings.RenderSettingsVariables.FogColor;
		Assert.True(Attribute<ShowIfPropertyAttribute>(render, "fogColor").IsVisible(settings.Find("fogColor"), false));
		Assert.False(Attribute<ShowIfPropertyAttribute>(render, "fogMode").IsVisible(settings.Find("fogMode"), false));

		var send = go.AddComponent<EventSendMessage>();
		var required = Attribute<DisallowNullOrEmptyAttribute>(send, "function");
		Assert.True(required.IsError(new AttributeVariable(send).Find("function"), false));
		// The attribute read from "function" also flags the unset "target" field.
		Assert.True(required.IsError(new AttributeVariable(send).Find("target"), false));
		send.function = "Ping";
		Assert.False(required.IsError(new AttributeVariable(send).Find("function"), false));

		var named = go.AddComponent<Named>();
		var maxChars = Attribute<MaxCharsAttribute>(named, "code");
		Assert.False(maxChars.IsError(new AttributeVariable(named).Find("code"), false));
		named.code = "ABCDE";
		Assert.True(maxChars.IsError(new AttributeVariable(named).Find("code"), false));
		Object.Destroy(go);
	}
}
