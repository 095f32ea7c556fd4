/*
 * Checks the option scene and the sound player. It covers volumes set by slider and button and
 * read back after a restart, a BGM asked for again while fading out, and a jingle cut short by an
 * SE stop. It also covers the vibration, help and Facebook logout buttons. Each test puts back
 * what it changes in a finally: the volumes, the BGM, the console writer and the account file.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SettingsTests
{
	readonly GameFixture game;
	public SettingsTests(GameFixture game) { this.game = game; game.AtTop(); }

	[Fact]
	public void VolumesFromTheSliderAndTheButtonSurviveARestart()
	{
		try
		{
			GameStart.Command("scene Option");
			GameStart.Command("drag SE 0.25");
			GameStart.Command("send BGMOff EventExecute");
			Assert.Equal(0.25f, SoundPlayer.SeVolume);
			Assert.Equal(0f, SoundPlayer.BgmVolume);

			// A restart reads PlayerPrefs from the device again.
			Application.persistentDataPath = Application.persistentDataPath;
			// LoadVolume reads the stored values back into SoundPlayer and FreeValue.
			SoundPlayer.LoadVolume();
			Assert.Equal(0.25f, SoundPlayer.SeVolume);
			Assert.Equal(0f, SoundPlayer.BgmVolume);
			Assert.Equal(0f, FreeValue.Get<float>("BgmVolume"));
		}
		finally { SoundPlayer.SeVolume = 0.5f; SoundPlayer.BgmVolume = 1f; }
	}

	[Fact]
	public void AskingForTheFadingBgmKeepsItAndAStoppedJingleBringsTheBgmBack()
	{
		var clip = Resources.Load<AudioClip>("Sound/Test");
		clip.length = 60;
		try
		{
			SoundPlayer.PlayBgm("Test", clip);
			// The BGM is stopped with a one-second fade and asked for again after 10 frames. It
			// keeps playing and its volume returns to the full BgmVolume.
			SoundPlayer.StopBgm(1f);
			RunTests.Frames(10, () => false);
			SoundPlayer.PlayBgm("Test", clip);
			RunTests.Frames(60, () => false);
			Assert.True(SoundPlayer.IsPlayingBGM);
			Assert.Equal(SoundPlayer.BgmVolume, SoundPlayer.BgmObject.audio.volume);

			// the SE stop comes while the BGM is still being lowered for the jingle
			string log = ResultTests.Captured(() =>
			{
				SoundPlayer.PlayJingle(clip, false);
				SoundPlayer.StopSeAll();
				RunTests.Frames(60, () => false);
			});
			Assert.DoesNotContain("Exception", log);
			// After the jingle, the BGM's base volume is back at 1.
			Assert.Equal(1f, SoundPlayer.BgmObject.BasicVolume);
		}
		finally { SoundPlayer.StopBgm(); }
	}

	[Fact]
	public void ButtonsToggleVibrationOpenTheSupportPageAndLogOutOfFacebook()
	{
		string account = Path.GetTempFileName();
		File.WriteAllText(account, "{\"id\":\"fb-opt\",\"name\":\"Opt\"}");
		// The temporary account file gives FB a logged-in user that the logout button can end.
		FB.AccountFile = account;
		FB.Login("", r => { });
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			GameStart.Command("scene Option");
			bool active = VibratePlayer.Active;
			GameStart.Command("send Vibrate EventExecute");
			Assert.Equal(!active, VibratePlayer.Active);
			// Two taps toggle vibration and then return it to its first state.
			GameStart.Command("send Vibrate EventExecute");
			Assert.Equal(active, VibratePlayer.Active);

			GameStart.Command("send Help EventExecute");
			// The help page's address carries the user id and the device model, read here from the
			// captured console log.
			Assert.Contains("OpenURL: http://support.example/qna?id=" + ServerData.userId + "&device=" + SystemInfo.deviceModel, log.ToString());
			GameStart.Command("send FacebookLogout EventExecute");
			Assert.False(FB.IsLoggedIn);
		}
		finally { Console.SetOut(console); FB.Logout(); FB.AccountFile = null; }
	}
}
