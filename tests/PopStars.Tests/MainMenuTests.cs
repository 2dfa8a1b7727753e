/*
 * Checks the main menu through its UI: the saved diamond count, the music and sound switches and
 * whether they last, closing a panel pushed without its tween, and the language switch. Restart
 * shows which settings and account values are kept between runs.
 */
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class MainMenuTests : GameTest
    {
        [Fact]
        public void StartShowsTheDiamondsOfTheSavedAccount()
        {
            Start();
            Assert.Equal("20", Text(Menu + "DiamondCount"));
            // The value set here must come back from the saved account after Restart.
            AccountManager.Instance.Diamond = 42;

            Restart();
            Assert.Equal("42", Text(Menu + "DiamondCount"));
        }

        [Fact]
        public void SoundAndMusicSwitchesShowTheirStateAndHoldAfterARestart()
        {
            Start();
            Assert.False(Active(Menu + "SettingObj/SettingBg"));
            Click(Menu + "SettingButton");
            Assert.True(Active(Menu + "SettingObj/SettingBg"));
            Assert.False(Active(Menu + "SettingObj/MusicSetting/Off"));

            // Each switch flips its SoundManager flag and shows its Off child while that feature
            // is off.
            Click(Menu + "SettingObj/MusicSetting");
            Assert.False(SoundManager.SharedInstance.BkMusicEnabled);
            Assert.True(Active(Menu + "SettingObj/MusicSetting/Off"));
            Click(Menu + "SettingObj/SoundSetting");
            Assert.False(SoundManager.SharedInstance.SoundEnable);
            Assert.True(Active(Menu + "SettingObj/SoundSetting/Off"));

            // Clicking the Background closes the settings box and leaves the switches as they are.
            Click(Menu + "Background");
            Assert.False(Active(Menu + "SettingObj/SettingBg"));

            Restart();
            Assert.False(SoundManager.SharedInstance.BkMusicEnabled);
            Assert.False(SoundManager.SharedInstance.SoundEnable);
            Click(Menu + "SettingButton");
            Assert.True(Active(Menu + "SettingObj/MusicSetting/Off"));
            Click(Menu + "SettingObj/MusicSetting");
            Assert.True(SoundManager.SharedInstance.BkMusicEnabled);
            Assert.False(Active(Menu + "SettingObj/MusicSetting/Off"));
            // The track the start asked for while the music was off plays now.
            Assert.Contains(Find("_SoundObj").GetComponents<AudioSource>(), source => source.loop && source.isPlaying && source.clip.name == "music01");
        }

        [Fact]
        public void APanelPushedWithoutTheTweenGoesAtOnceWhenClosedWithIt()
        {
            Start();
            // The panel is pushed with its tween off and popped with it on; a single step is
            // enough for the pop to finish and call back.
            ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.confirm_cancel_panel, false, null, null);
            bool closed = false;
            ViewManager.Instance.PopPanel(true, () => closed = true);
            UnityEngine.Engine.Step();
            Assert.True(closed);
            Assert.False(Active("confirm_cancel_panel(Clone)"));
        }

        [Fact]
        public void TheLanguageSwitchFlipsBetweenEnglishAndVietnamese()
        {
            Start();
            MainViewController menu = Find(Menu).GetComponent<MainViewController>();
            Assert.Equal("English", Localization.language);
            // The button handler is called directly rather than through a click.
            menu.OnClickChangeSystemLanguage();
            Assert.Equal("Vietnamese", Localization.language);
            menu.OnClickChangeSystemLanguage();
            Assert.Equal("English", Localization.language);
        }
    }
}
