/*
 * Tests the encrypted save in PlayerPrefs and the typed accessors of GameSettings. It covers the
 * save written under the encrypted key "savedata" on first start and restored on reload, how the
 * getters treat plain keys and defaults, achievement progress driven by real throws, and the music
 * switch surviving a restart. The GameTest constructor clears PlayerPrefs before loading, so each
 * test starts from what the first start writes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void FirstStartSavesAndALaterStartRestores()
    {
        // The first start has already written the save under the encrypted form of "savedata".
        string key = new AESKrypto().Encrypt("savedata");
        Assert.NotEqual("", PlayerPrefs.GetString(key));

        Stats.Instance.throwsTotal = 12;
        Stats.Instance.caughtNice = 3;
        Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.throwBall);
        Singleton<AchievementsManager>.Instance.IncreaseAchievementProgress(Achievements.nice100);
        Do("click ToggleMusic");
        // The achievements array gets one extra slot before saving, and the restore must still
        // bring every value back.
        System.Array.Resize(ref Data.achievements, Data.achievements.Length + 1);
        // The pause command must write the save that the reload then reads.
        Do("pause");

        Player.LoadScene();
        Player.Frame();

        Assert.Equal(12, Stats.Instance.throwsTotal);
        Assert.Equal(3, Stats.Instance.caughtNice);
        Assert.True(Achievement(Achievements.throwBall).CheckCompleted());
        // nice100 keeps its progress of 1 without completing.
        Assert.Equal(1, Achievement(Achievements.nice100).GetProgress());
        Assert.False(Achievement(Achievements.nice100).CheckCompleted());
        Assert.False(Data.options.music);
        Assert.True(Gc.noMusic.activeSelf);
    }

    [Fact]
    public void PrefsHoldNoPlainTextAndTypedValuesReadBack()
    {
        GameSettings settings = Singleton<GameSettings>.Instance;
        string blob = PlayerPrefs.GetString(new AESKrypto().Encrypt("savedata"));
        // The stored blob holds no readable type name, and Decrypt returns an empty string for
        // input that isn't ciphertext.
        Assert.DoesNotContain("SaveData", blob);
        Assert.Equal("", new AESKrypto().Decrypt("not a secret"));
        Assert.Equal("", new AESKrypto().Decrypt(""));

        settings.SetIntValue("lives", 5);
        settings.SetBoolValue("sound", true);
        settings.SetFloatValue("speed", 2.5f);
        settings.SetStringValue("name", "ana");
        // Typed values are not stored under their plain key, yet they read back through the
        // getters.
        Assert.Equal("", PlayerPrefs.GetString("lives"));
        Assert.Equal(5, settings.GetIntValue("lives"));
        Assert.True(settings.GetBoolValue("sound"));
        Assert.Equal(2.5f, settings.GetFloatValue("speed"));
        Assert.Equal("ana", settings.GetStringValue("name"));

        Assert.Equal(0, settings.GetIntValue("missing"));
        // A missing key reads as the type's default unless the flag is set. With the flag, the
        // given default is parsed ("7" gives 7), and a string with no default given reads as "-1".
        Assert.Equal(7, settings.GetIntValue("missing", true, "7"));
        Assert.False(settings.GetBoolValue("missing"));
        Assert.Equal(0f, settings.GetFloatValue("missing"));
        Assert.Equal("-1", settings.GetStringValue("missing", true));
    }

    [Fact]
    public void ThrowsAndCatchesRaiseAchievementsUpToTheirGoals()
    {
        // With throw500 at 498, the first throw brings it to 499 and the second completes it.
        Achievement(Achievements.throw500).SetProgress(498);
        Do("click PlayButton");
        Flick(0);
        Wait(0.5f);

        Assert.True(Achievement(Achievements.throwBall).CheckCompleted());
        Assert.True(Achievement(Achievements.firstCatch).CheckCompleted());
        Assert.Equal(499, Achievement(Achievements.throw500).GetProgress());
        Assert.False(Achievement(Achievements.throw500).CheckCompleted());
        // Each catch credits exactly one of the three quality achievements.
        Assert.Equal(1, Achievement(Achievements.nice100).GetProgress() + Achievement(Achievements.great100).GetProgress() + Achievement(Achievements.excellent100).GetProgress());

        Wait(4);
        Flick(0);
        Wait(0.5f);
        Assert.True(Achievement(Achievements.throw500).CheckCompleted());
        Assert.True(Achievement(Achievements.twoInRow).CheckCompleted());
        // firstCatch stays at 1 after the second catch.
        Assert.Equal(1, Achievement(Achievements.firstCatch).GetProgress());
    }

    [Fact]
    public void MusicOffSilencesEverythingAndSurvivesARestart()
    {
        AudioSource[] sources = Singleton<SoundManager>.Instance.GetComponentsInChildren<AudioSource>();
        Assert.Contains(sources, s => s.isPlaying);

        Do("click ToggleMusic");
        // An explicit PlaySource must stay silent while music is off.
        Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu);
        Assert.DoesNotContain(sources, s => s.isPlaying);
        Assert.True(Gc.noMusic.activeSelf);

        Do("click ToggleMusic");
        Assert.True(sources.Single(s => s.gameObject.name == "menu").isPlaying);
        Assert.False(Gc.noMusic.activeSelf);

        Do("click ToggleMusic");
        // Music switched off before a restart must stay off after the reload's two frames, both on
        // the icon and on every source.
        Gc.Restart();
        Player.Frame();
        Player.Frame();
        Assert.True(Gc.noMusic.activeSelf);
        Assert.DoesNotContain(Singleton<SoundManager>.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
    }
}
