/*
 * Drives the settings screen through a test engine and checks how clicks on canvas coordinates
 * change the static settings, how a language flag swaps the drawn texts, and when a download
 * button for a newer version is shown. Each test starts with Engine.Reset. Settings must run after
 * any version read, because it sets every static the screen reads, loads language 0 and draws one
 * frame so GUI.drawn holds that frame's controls. Version writes or deletes a temp file and points
 * PlayIntroSound at it as a file URL, so one frame reads a known remote version.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Screens
{
	static GUISettingss Settings()
	{
		// Statics keep their values between tests, so every value the assertions compare against
		// is set back to a known start before the scene is built.
		GUISettingss.selectionLevel = 0; GUISettingss.selectionRoom = 0; GUISettingss.defaultLanguage = 0;
		GUISettingss.showInstructions = true; GUISettingss.relaxMode = false; GUISettingss.fasterRender = false;
		GUISettingss.volumeFX = 1; GUISettingss.volumeBG = 0.5f;
		PlayIntroSound.mobile = false; GUIAbout.unibill = false;
		// LoadLanguage is an enumerator, and stepping it until MoveNext returns false runs the
		// whole load at once instead of spread across frames.
		for (var english = LanguageManager.LoadLanguage(0); english.MoveNext();) ;
		GUISettingss settings = Scene.With<GUISettingss>("Settings");
		// Twelve empty skins, one per language flag; the flag test clicks the one for language 10.
		settings.skinFlags = Enumerable.Range(0, 12).Select(i => new GUISkin()).ToArray();
		Engine.Frame();
		return settings;
	}

	/// <summary>
	/// Reads only what the last frame drew, so it must follow an Engine.Frame.
	/// </summary>
	static string[] Texts() => GUI.drawn.Select(d => d.text).ToArray();

	[Theory]
	[InlineData(1280, 720)]
	[InlineData(640, 360)]
	public void SettingsClicksPickLevelRoomTogglesAndVolumes(int width, int height)
	{
		Engine.Reset();
		Screen.SetResolution(width, height, false);
		Settings();
		// Clicks are given in 1280 by 720 canvas units and must hit the same controls at both
		// resolutions; only the drawn rect scales, as the width check at the end shows.
		Scene.ClickCanvas(270, 350);
		Scene.ClickCanvas(1010, 350);
		Scene.ClickCanvas(555, 270);
		Scene.ClickCanvas(555, 340);
		Scene.ClickCanvas(555, 410);
		Scene.ClickCanvas(730, 317);
		Scene.ClickCanvas(810, 420);
		Assert.Equal(1, GUISettingss.selectionLevel);
		Assert.Equal(1, GUISettingss.selectionRoom);
		Assert.False(GUISettingss.showInstructions);
		Assert.True(GUISettingss.relaxMode);
		Assert.True(GUISettingss.fasterRender);
		// From the start values 1 and 0.5, the two slider clicks are expected to set 0.25 and
		// 0.75, compared to two decimals.
		Assert.Equal(0.25f, GUISettingss.volumeFX, 2);
		Assert.Equal(0.75f, GUISettingss.volumeBG, 2);
		GUIDrawn relax = GUI.drawn.First(d => d.text == "Relax Mode");
		Assert.Equal(1, relax.value);
		// At 640 wide, the 250-unit toggle is drawn 125 pixels wide.
		Assert.Equal(250f * width / 1280, relax.rect.width, 1);
	}

	[Fact]
	public void AClickOnNoControlChangesNothing()
	{
		Engine.Reset();
		Settings();
		// (20, 20) hits no control, so every static keeps the value Settings gave it.
		Scene.ClickCanvas(20, 20);
		Assert.Equal(0, GUISettingss.selectionLevel);
		Assert.Equal(0, GUISettingss.selectionRoom);
		Assert.Equal(0, GUISettingss.defaultLanguage);
		Assert.True(GUISettingss.showInstructions);
		Assert.Equal(1f, GUISettingss.volumeFX);
	}

	[Fact]
	public void AFlagLoadsItsLanguageForTheNextFrameAndArabicNarrowsTheGuide()
	{
		Engine.Reset();
		Settings();
		Scene.ClickCanvas(910, 690);
		Assert.Equal(10, GUISettingss.defaultLanguage);
		Assert.Equal(10, LanguageManager.loadedLang);
		Assert.Contains("الصعوبة", Texts());
		// Under language 10, GetText is expected to return the key Lantern unchanged.
		Assert.Equal("Lantern", LanguageManager.GetText("Lantern"));

		// These statics and one flare texture let the next frame draw the HUD guide, whose first
		// instruction line must be 470 wide under language 10.
		GUISettingss.selectionLevel = 0; FlareControl.rounds = 0;
		GameControl.toFind = "Lantern";
		Scene.With<GameGUI>("HUD").flares = new Texture2D[1];
		Engine.Frame();
		Assert.Equal(470, GUI.drawn.First(d => d.text == LanguageManager.GetText("Instructions1")).rect.width);
	}

	static string Version(string text)
	{
		string file = Path.GetTempFileName();
		if (text == null) File.Delete(file); else File.WriteAllText(file, text);
		Scene.With<AudioSource>("Intro").gameObject.AddComponent<PlayIntroSound>().versionAddress = "file://" + file;
		Engine.Frame();
		return file;
	}

	[Fact]
	public void ANewVersionOffersItsDownloadForThePlatform()
	{
		Engine.Reset();
		// The remote version must be read before Settings draws, so the download button is there
		// on the first frame.
		Version("2\n");
		Assert.Equal("2", PlayIntroSound.publmayorversion);
		Settings();
		Assert.Contains("Download New Version", Texts());

		Application.platform = RuntimePlatform.WindowsPlayer;
		Scene.ClickCanvas(640, 610);
		Assert.Contains("/Windows/", Application.openedURL);
		Application.platform = RuntimePlatform.OSXPlayer;
		Scene.ClickCanvas(640, 610);
		Assert.Contains("/MacOSX/", Application.openedURL);

		// The Linux click is expected to launch xdg-open, so a small shell script of that name,
		// placed first on PATH, writes its first argument to the record file for the test to read
		// back.
		string bin = Directory.CreateTempSubdirectory().FullName, record = bin + "/opened";
		File.WriteAllText(bin + "/xdg-open", "#!/bin/sh\necho \"$1\" > " + record + "\n");
		// Mode bits 111 101 101: the owner may read, write and run; group and others may read and
		// run.
		File.SetUnixFileMode(bin + "/xdg-open", (UnixFileMode)0b111_101_101);
		string path = System.Environment.GetEnvironmentVariable("PATH");
		System.Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Scene.ClickCanvas(640, 610);
		// PATH is restored right after the click so later tests use the usual lookup order.
		System.Environment.SetEnvironmentVariable("PATH", path);
		Assert.Contains("/Linux/", File.ReadAllText(record));
	}

	[Fact]
	public void NoDownloadOnMobileWithUnibillOrWhenTheVersionIsUnread()
	{
		Engine.Reset();
		// With the file deleted the version stays unread, and the published version is expected to
		// equal the bundled one.
		Version(null);
		Assert.Equal(PlayIntroSound.mayorversion, PlayIntroSound.publmayorversion);
		Settings();
		Assert.DoesNotContain("Download New Version", Texts());

		// With a newer version set by hand, unibill alone and mobile alone must each hide the
		// button; each flag is cleared again after its frame.
		PlayIntroSound.publmayorversion = "2";
		GUIAbout.unibill = true;
		Engine.Frame();
		Assert.DoesNotContain("Download New Version", Texts());
		GUIAbout.unibill = false;
		PlayIntroSound.mobile = true;
		Engine.Frame();
		PlayIntroSound.mobile = false;
		Assert.DoesNotContain("Download New Version", Texts());
	}
}
