/*
 * Exercises the ad layer through ADManager, ADGGtypeManager, AdManager and PayManager by starting
 * the menu scene, advancing simulated time with Do and counting the "[activity]" lines captured
 * from the console. Set chooses the ad mode through GG_TYPE, and it must run before Start so the
 * managers read it on their first frame. Intervals are pinned by pairs of waits that fall just
 * before and just after a boundary.
 */
using System;
using UnityEngine;
using Xunit;

public class AdTests : Play
{
    /// <summary>
    /// Records each callback as its event name plus index, with a trailing space, so a test can
    /// assert the order of calls as one string, e.g. "show7 complete7 close7 ".
    /// </summary>
    class Callback : ADCallback
    {
        public string log = "";
        public void onVideoComplete(int index) => log += "complete" + index + " ";
        public void onVideoFailed(int index) => log += "failed" + index + " ";
        public void onVideoClose(int index) => log += "close" + index + " ";
        public void onVideoShow(int index) => log += "show" + index + " ";
    }

    [Fact]
    public void StartUpReadsTheModeShowsMoreAndTheLogoForAWhile()
    {
        Set("GG_TYPE", "2");
        Start();
        Assert.Equal(2, ADManager._instance.ggtype);
        // Count gives the number of occurrences, so this asserts exactly two showBanner calls on
        // the first frame.
        Assert.Equal(1, Count("[activity] showBanner") - 1);
        Assert.True(Find("Button").activeSelf);
        Assert.True(Find("Image").activeSelf);
        Do("wait 2.5");
        Assert.False(Find("Image").activeSelf);
        // Reloading the menu must not leave a second ADManager behind; exactly one object carrying
        // it may exist afterwards.
        Application.LoadLevel(0);
        Do("wait 0.1");
        Assert.Single(Engine.Objects(), g => g.GetComponent<ADManager>() != null);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void NonDomesticBuildForcesMode3HidesTheLogoAndTriesAnInterstitialEvery60s()
    {
        Set("GG_TYPE", "0");
        // The lambda runs between Awake and Start, so ggtype becomes 3 even though GG_TYPE says 0.
        Start(() => ADManager._instance.isGuoNei = false);
        Assert.Equal(3, ADManager._instance.ggtype);
        Assert.False(Find("Image").activeSelf);
        // The first interstitial falls between 59.9 s and 60.1 s.
        Do("wait 59.9");
        Assert.Equal(0, Count("[activity] showInsert"));
        Do("wait 0.2");
        Assert.Equal(1, Count("[activity] showInsert"));
    }

    [Fact]
    public void InterstitialWaitsOutTheIntervalAndTheBannerIsAskedForEvery15s()
    {
        Set("GG_TYPE", "2");
        Start();
        ADManager._instance.showInsert();
        // The second call comes inside the interval and is dropped, so only one is logged.
        ADManager._instance.showInsert();
        Assert.Equal(1, Count("[activity] showInsert"));
        Do("wait 20");
        ADManager._instance.showInsert();
        Assert.Equal(2, Count("[activity] showInsert"));
        // Two banners at startup plus one at the 15 s mark give 3 by 20 s.
        Assert.Equal(3, Count("[activity] showBanner"));
    }

    [Fact]
    public void ModeZeroRefusesBannersAndInterstitialsHidesVideoButtonsAndGrantsVideosAtOnce()
    {
        Set("GG_TYPE", "0");
        Start();
        bool granted = false;
        ADManager._instance.showInsert();
        ADManager._instance.showVideo(() => granted = true);
        // In mode 0 the interstitial is refused but the delegate video still grants, here within
        // the 16 s wait.
        Do("wait 16");
        Assert.True(granted);
        var callback = new Callback();
        ADGGtypeManager._instance.showVideo(callback, 3);
        Assert.Equal("complete3 ", callback.log);
        // The prefix matches showBanner, showInsert and showVideo alike, so no show request of any
        // kind reached the activity.
        Assert.Equal(0, Count("[activity] show"));
        Assert.False(Find("Video500").activeSelf);
    }

    [Fact]
    public void NoAdsPurchaseTurnsOffBannersInterstitialsAndBoundObjects()
    {
        Start();
        PayManager._instance.orderSuccess("0");
        Assert.Equal(1, Pref("pay_noad"));
        Assert.False(Find("RemoveAds").activeSelf);
        Assert.False(Find("AdSpace").activeSelf);
        var callback = new Callback();
        // After the purchase the video answers only complete4, with no show or close entries.
        ADManager._instance.showVideo(callback, 4);
        ADManager._instance.showInsert();
        Do("wait 16", "click Setting");
        Assert.Equal("complete4 ", callback.log);
        // The total stays at 2 even though the 16 s wait passes a banner interval and an
        // interstitial was requested.
        Assert.Equal(2, Count("[activity] show"));
        Assert.False(Find("NativeAd").activeSelf);
    }

    [Fact]
    public void VideoAnswersReachTheDelegateFirstElseTheCallback()
    {
        Start();
        var callback = new Callback();
        ADManager._instance.showVideo(callback, 7);
        Do("wait 0.1");
        Assert.Equal("show7 complete7 close7 ", callback.log);
        int granted = 0;
        // With a delegate, completion reaches the delegate alone; the callback still gets show and
        // close, with the index 7 it last received.
        ADManager._instance.showVideo(() => granted++);
        Do("wait 0.1");
        Assert.Equal(1, granted);
        Assert.Equal("show7 complete7 close7 show7 close7 ", callback.log);
    }

    [Fact]
    public void EveryThirdVideoFailureInARowGrantsTheDelegate()
    {
        Set("AD_VIDEO", "fail");
        Start();
        int granted = 0;
        for (int i = 1; i <= 6; i++)
        {
            ADManager._instance.showVideo(() => granted++);
            Do("wait 0.1");
            // Integer division: i = 1 and 2 give 0, 3 to 5 give 1, and 6 gives 2.
            Assert.Equal(i / 3, granted);
        }
    }

    [Fact]
    public void ActivityCallsPrivacyMoreToastAndExitAfterAnInterstitial()
    {
        Start();
        ADManager._instance.androidToast("hi");
        Do("click Privacy", "click Policy", "click Button", "click Exit", "click Exityes");
        Assert.Contains("[activity] androidToast hi", Output);
        Assert.Contains("[activity] yszc", Output);
        Assert.Contains("[activity] more", Output);
        // Exiting must send the interstitial to the activity before exitGame.
        Assert.True(Output.IndexOf("[activity] showInsert") < Output.IndexOf("[activity] exitGame"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ADGGtypeManagerCopiesTheModeShowsOneBy30sInMode4AndPassesVideosOn()
    {
        Set("GG_TYPE", "4");
        Start();
        Assert.Equal(4, ADGGtypeManager._instance.getGGType());
        // In mode 4 the first interstitial falls between 29.9 s and 30.1 s.
        Do("wait 29.9");
        Assert.Equal(0, Count("[activity] showInsert"));
        Do("wait 0.2");
        Assert.Equal(1, Count("[activity] showInsert"));
        bool granted = false;
        ADGGtypeManager._instance.showVideo(() => granted = true);
        Do("wait 0.1");
        Assert.True(granted);
    }

    [Fact]
    public void IntervalCountdownOfADManagerAgainstTheCountUpOfADGGtypeManager()
    {
        Set("GG_TYPE", "2");
        Start();
        Do("wait 21");
        // At 21 s ADGGtypeManager still refuses, although 20 s is enough for ADManager.
        ADGGtypeManager._instance.showInsert();
        Assert.Equal(0, Count("[activity] showInsert"));
        ADManager._instance.showInsert();
        Do("wait 9.1");
        ADGGtypeManager._instance.showInsert();
        ADGGtypeManager._instance.showInsert();
        // Neither ADGGtypeManager call, made 9.1 s after ADManager's interstitial, logs anything.
        Assert.Equal(1, Count("[activity] showInsert"));
        Do("wait 30");
        ADGGtypeManager._instance.showInsert();
        Assert.Equal(2, Count("[activity] showInsert"));
    }

    [Fact]
    public void AdManagerRewardedVideoSetsTheRewardFlag()
    {
        Start();
        AdManager._Instance.ShowUnityRewardedvideo();
        // The reward flag is not set during the call itself, only by the next frame.
        Assert.Equal(0, Pref("reward"));
        Do("wait 0.1");
        Assert.Equal(1, Pref("reward"));
    }

    [Fact]
    public void AdBoundComponents()
    {
        Start();
        Do("wait 0.1");
        Assert.True(Find("Video500").activeSelf);
        Assert.False(Find("Shop").activeSelf);
        Assert.True(PayManager._instance.noad_bind_object.ContainsKey(Find("AdSpace")));
        Do("click Setting");
        Assert.True(Find("NativeAd").activeSelf);
        Do("click Settingback");
        Assert.False(Find("NativeAd").activeSelf);
        // Escape after the first Playweapon click is expected to log no interstitial, while the
        // next Playweapon click logs one.
        Do("click Play", "click Playweapon", "key Escape");
        Assert.Equal(0, Count("[activity] showInsert"));
        Do("click Playweapon");
        Assert.Equal(1, Count("[activity] showInsert"));
    }

    [Fact]
    public void ManagerSampleCallsEveryKindOfAd()
    {
        Start();
        new GameObject("Sample").AddComponent<Manager>();
        Do("wait 0.1");
        Assert.Equal(2, Count("[activity] showVideo"));
        Assert.Equal(2, Count("adsucces method"));
        Assert.Contains("[activity] androidToast hello", Output);
        Assert.Equal(3, Count("[activity] showBanner"));
        Assert.Contains("[activity] showInsert", Output);
    }
}
