/*
 * Checks the services that outlive a single scene, through the Play base class: scenes are loaded
 * by name, buttons are clicked by object name, and simulated time is advanced with Wait. State is
 * then read back from the singletons, from SaveData and from the AdsStandIn counters. Engine.Reset
 * separates two runs, so a test can show that a setting or purchase was written to SaveData and
 * read again. Static settings such as Application.platform and AdsStandIn.loadsFail are set before
 * the first Load, so the scene's managers see them from the start.
 */
using System.Linq;
using GoogleMobileAds;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class EverywhereTests : Play
{
    /// <summary>
    /// 44100 samples at 44100 Hz make a one-second clip, which is why the sound test waits 1.1 s
    /// for one-shot sources to finish; each call builds a new clip object.
    /// </summary>
    private static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    [Fact]
    public void SoundsPlayPauseUnpauseStopAndSkipTheSameClipWithinTheThreshold()
    {
        Load("MainMenu");
        AudioManager audio = AudioManager.Instance;
        AudioClip clip = Clip("Hit");

        AudioSource first = audio.PlayOneShot(clip, 1f);
        // The same clip again at once is skipped: a source is still returned, but it is not
        // playing.
        AudioSource same = audio.PlayOneShot(clip, 1f);
        AudioSource other = audio.PlayOneShot(Clip("Coin"), 1f);
        // A looping Play of that same clip is not skipped.
        AudioSource loop = audio.Play(clip, 1f, true);
        Assert.True(first.isPlaying && other.isPlaying);
        Assert.False(same.isPlaying);
        Assert.True(loop.isPlaying);

        audio.PauseSfx();
        Assert.False(first.isPlaying || other.isPlaying);
        audio.UnPauseSfx();
        // UnPauseSfx also starts the source that was skipped, so it was kept rather than dropped.
        Assert.True(first.isPlaying && same.isPlaying);

        audio.Stop(loop);
        Wait(1.1f);
        // After 1.1 s the one-second one-shot and the stopped loop are destroyed; == null relies
        // on Unity's destroyed-object equality.
        Assert.True(first == null && loop == null);
    }

    [Fact]
    public void TheSfxSwitchSetsAndSavesTheVolume()
    {
        Load("MainMenu");
        Click("OptionsButton", "SfxOff");
        // With sfx off the requested volume of 1 comes out as 0.
        Assert.Equal(0f, AudioManager.Instance.PlayOneShot(Clip("Hit"), 1f).volume);

        Engine.Reset();
        // Reading the saved key after Reset shows the switch was persisted; the default of 1 would
        // mean nothing was saved.
        Assert.Equal(0f, SaveData.GetFloat("MasterSfxVolume", 1f));
        Load("MainMenu");
        Click("OptionsButton", "SfxOn");
        // With sfx back on, the requested 0.5 passes through unchanged.
        Assert.Equal(0.5f, AudioManager.Instance.PlayOneShot(Clip("Hit"), 0.5f).volume);
    }

    [Fact]
    public void AnAdShowsAfterMenuLoadsAtMostOnceInFiveSecondsAndTheNextOneLoads()
    {
        Load("MainMenu");
        Click("StartButton", "AdventureButton", "World1Button", "World1_Level1");
        Wait(0.1f);
        Click("MainMenu");
        Wait(0.6f);
        Assert.Equal(1, AdsStandIn.shownAds);
        // One ad shown, and two load requests: the first at menu start and the one that replaces
        // the ad once it is shown.
        Assert.Equal(2, AdsStandIn.loadRequests);

        Click("StartButton", "AdventureButton", "World1Button", "World1_Level1");
        Wait(0.1f);
        Click("NextLevel");
        Wait(0.6f);
        // Only about 0.7 s plus the earlier waits have passed since the first show, which is under
        // five seconds, so nothing more is shown.
        Assert.Equal(1, AdsStandIn.shownAds);
        // The extra 4 s puts the next NextLevel more than five seconds after the first show (0.1 +
        // 0.6 + 0.1 + 0.6 + 4 + 0.6 s), so a second ad is shown.
        Wait(4f);
        Click("NextLevel");
        Wait(0.6f);
        Assert.Equal(2, AdsStandIn.shownAds);
        // After several scene changes there is still exactly one GlobalAdManager.
        Assert.Single(Object.FindObjectsOfType<GlobalAdManager>());
    }

    [Fact]
    public void FailedAdLoadsAreRetriedTwice()
    {
        AdsStandIn.loadsFail = true;
        Load("MainMenu");
        // 3 requests are the first load plus two retries.
        Assert.Equal(3, AdsStandIn.loadRequests);
    }

    [Fact]
    public void LevelResetsShowAnAdButOnBossLevelsOnlyAfterRepeatedTries()
    {
        Load("MainMenu");
        Load("BossLevel_1");
        for (int tries = 1; tries <= 3; tries++)
        {
            // Three hits end a try on the boss level; after 2.2 s the level has been reset, and
            // only the third reset shows an ad.
            for (int i = 0; i < 3; i++) Game.PlayerGetHit();
            Wait(2.2f);
            Assert.Equal(tries < 3 ? 0 : 1, AdsStandIn.shownAds);
        }

        Load("World1_1");
        // Waiting 5 s first keeps this ad clear of the five-second spacing from the boss-level ad.
        Wait(5f);
        for (int i = 0; i < 3; i++) Game.PlayerGetHit();
        Wait(1.7f);
        Assert.Equal(2, AdsStandIn.shownAds);
    }

    [Fact]
    public void NoAdManagerOnAndroidTv()
    {
        // Android with Input.touchSupported left false: no ad manager is created and no ad is
        // requested.
        Application.platform = RuntimePlatform.Android;
        Load("MainMenu");
        Assert.Null(Object.FindObjectOfType<GlobalAdManager>());
        Assert.Equal(0, AdsStandIn.loadRequests);
    }

    [Fact]
    public void AnUnpaidPurchaseChangesNothingAndAPaidOneRemovesAds()
    {
        Load("MainMenu");
        Click("RemoveAdButton");
        Assert.NotNull(Find("RemoveAdButton"));
        // Without a paid answer the click changes nothing.
        Assert.False(IAPManager.hasAdFreeModeUnlocked);

        // AnswerPaid(true) makes the next purchase succeed; the removal is checked 0.05 s after
        // the click.
        BillingStandIn.AnswerPaid(true);
        Click("RemoveAdButton");
        Wait(0.05f);
        Assert.Null(Find("RemoveAdButton"));
        Assert.Null(Object.FindObjectOfType<GlobalAdManager>());

        Engine.Reset();
        Load("MainMenu");
        Assert.Null(Find("RemoveAdButton"));
        Assert.Null(Object.FindObjectOfType<GlobalAdManager>());
        // After a restart the purchase is still in effect, and the achievement button no longer
        // navigates right to the removed button.
        Assert.Null(Find<Button>("AchievementButton").navigation.selectOnRight);
    }

    [Fact]
    public void GamepadStatusIsSavedResentOnLoadsAndChangesTheStartPrompt()
    {
        Load("MainMenu");
        Assert.Equal("点击开始", Find<Text>("StartButton").text);
        Click("OptionsButton", "GamepadOn", "OptionsBack");
        // Turning the gamepad on switches the start prompt from the touch text to the X-button
        // text.
        Assert.Equal("按 ''X'' 开始", Find<Text>("StartButton").text);

        Engine.Reset();
        Load("MainMenu");
        // After Reset the saved gamepad setting is read back, and the status reports a connected
        // pad.
        Assert.True(JoystickConnectionStatus.Instance.joystickConnected);
        Assert.Equal("按 ''X'' 开始", Find<Text>("StartButton").text);
        Click("OptionsButton", "GamepadOff");
        Load("MainMenu");
        Assert.Equal("点击开始", Find<Text>("StartButton").text);
        // Several menu loads still leave a single JoystickConnectionStatus.
        Assert.Single(Object.FindObjectsOfType<JoystickConnectionStatus>());
    }
}
