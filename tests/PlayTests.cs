/*
 * Plays the game through the example's input commands and checks each feature by what it leaves in
 * the scene, PlayerPrefs, the shield balance and the recorded sounds. Each test begins from the
 * base constructor's fresh "retry" on level index 0 and then mixes input (Play, RollTo),
 * fixed-step engine time (Engine.Run) and direct calls that stand in for animation events or
 * purchase and ad callbacks. Most assertions depend on the order of steps within a test: settings
 * such as the saved level, the balance or the ads flag only take effect after the next "retry".
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, played through the example's scene and input.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void LoadingPicksTheSavedLevelAndSetsUpTheScene()
    {
        // Index 2 is asserted below as level id 3.
        Utils.SetCurrentLevelIndex(2);
        CPlayerPrefs.SetBool("is_ads_removed", true);
        CurrencyController.CreditBalance(3);
        // A second retry is needed so the saved level, ads flag and balance set above are read on
        // load; the attempt count for level 3 starts at 1 because the constructor's retry loaded
        // level 1, not this one.
        Play("retry");
        Assert.Equal(3, Main.myLevel.id);
        Assert.Equal(1, Utils.GetNumAttempts(3));
        Assert.Contains(RenderSettings.skybox, MonoUtils.instance.skyboxes);
        Assert.Equal("3", Main.shieldText.text);
        Assert.False(Main.removeAd.activeSelf);
    }

    [Fact]
    public void SectionsOutsideTheCameraWindowAreHidden()
    {
        // The Portal's grandparent is taken as the level root, and its child indices are the
        // level's sections; the asserted children pin which sections are shown before and after
        // the camera moves forward.
        Transform level = Find<Portal>().transform.parent.parent;
        Assert.True(level.GetChild(5).gameObject.activeSelf);
        Assert.False(level.GetChild(6).gameObject.activeSelf);
        RollTo(60);
        Engine.Run(0.5f);
        Assert.False(level.GetChild(2).gameObject.activeSelf);
        Assert.True(level.GetChild(3).gameObject.activeSelf);
        Assert.False(level.GetChild(12).gameObject.activeSelf);
        Assert.True(level.GetChild(13).gameObject.activeSelf);
    }

    [Fact]
    public void AClickOffTheButtonsStartsTheRunWhileTheShopIsClosed()
    {
        // The off-button click, the shop opened by AddShield and the "up" key all come while the
        // shop is open, so the ball must still be at z 0.
        Play("click 100 120", "wait 0.2", "press AddShield", "up 0.2");
        Assert.Equal(0, BallAt.z);
        // Only after Back closes the shop does a click in open screen space start the run.
        Play("press Back", "click 540 1000", "wait 0.3");
        Assert.True(BallAt.z > 3);
        Assert.Equal(MainCamera.Status.FollowingBall, MainCamera.instance.status);
        Assert.True(Music.instance.audioSource.isPlaying);
        // The add-shield prompt is still shown right after the start and is gone 0.2 s later, with
        // the normal shield icon hidden too.
        Assert.True(Main.shieldAdd.activeSelf);
        Play("wait 0.2");
        Assert.False(Main.shieldAdd.activeSelf || Main.shieldNormal.activeSelf);
    }

    [Fact]
    public void TheBallRollsAtTheLevelSpeedSpinsAndSteersByKeyAndDrag()
    {
        // Expected positions are checked to three decimals, so any change to the level speed or
        // steering rate breaks them.
        Play("up 0.02", "right 0.1");
        Assert.Equal(1.1f, BallAt.x, 3);
        Assert.Equal(1.4f, BallAt.z, 3);
        Play("drag 540 490 0.2");
        Assert.Equal(-0.2f, BallAt.x, 3);
        Assert.Equal(4.48f, BallAt.z, 3);
        // A non-zero rotation shows the ball spins while it rolls.
        Assert.NotEqual(0, Ball.instance.transform.rotation.x);
    }

    [Fact]
    public void ADiamondIsCountedWithEffectAndSound()
    {
        RollTo(7);
        Assert.Equal(1, Main.numDiamond);
        // Exactly one effect object must be spawned for the first diamond.
        Assert.Single(All<Transform>(), t => t.gameObject.name == "Diamond Effect");
        Assert.Contains("HitDiamond", Sounds);
    }

    [Fact]
    public void ObstaclesActAsTheBallComesNear()
    {
        Bomb bomb = Find<Bomb>();
        Play("wait 1");
        // After a second of standing still the bomb is still lowered, since the ball has not come
        // near.
        Assert.Equal(-3.5f, bomb.transform.position.y);
        RollTo(2);
        Engine.Run(0.5f);
        Assert.Equal(0.5f, bomb.transform.position.y, 3);
        // Stops once the weights are ahead of the camera, which the existing comment on the next
        // line relies on.
        RollTo(50);
        Find<Weights>().Shake(); // as its animation's event does, with the weights ahead of the camera
        Assert.True(Find<CameraShake>().shaking);
        RollTo(70);
        Assert.Equal(new Vector3(2, -1.5f, 26), Find<Box>().transform.position);
        Assert.Equal(0.5f, Find<BoxShooter>().transform.position.y, 3);
        // At least three missiles beyond z 36 show the shooter fired repeatedly.
        Assert.True(All<Transform>().Count(t => t.gameObject.name == "Missile" && t.position.z > 36) >= 3);
        Assert.NotEqual(0, Find<Hammer>().transform.rotation.z);
        Assert.Contains("HitGround", Sounds);
        Assert.All(new ActionObject[] { Find<MyTree>(), Find<Pillar>(), Find<Tower>() }, o => Assert.Contains("up", o.GetComponent<Animator>().triggers));
        Assert.Contains("move", Find<Weights>().GetComponent<Animator>().triggers);
        Assert.NotEqual(-4.5f, Find<TileMoving>().transform.position.x);
        Assert.True(Find<Tire>().transform.position.x > 3.5f);
        // Clearing the sounds lets the next call's output be compared exactly.
        Sounds.Clear();
        // The run is now well past the weights, so this call plays only its sound and does not
        // shake the camera.
        Find<Weights>().Shake();
        Assert.False(Find<CameraShake>().shaking);
        Assert.Equal(new[] { "HitGround" }, Sounds);
        RollTo(100);
        Assert.Equal(3, All<Platform>().Single(p => p.isAuto).transform.position.x, 3);
    }

    [Fact]
    public void SpecialTilesDropFallLaunchAndSlide()
    {
        TileFall fall = Find<TileFall>();
        DropTiles drop = Find<DropTiles>();
        // The one platform without isAuto is the one the ball lands on after launching.
        Platform platform = All<Platform>().Single(p => !p.isAuto);
        RollTo(80);
        Engine.Run(0.2f);
        Assert.True(fall.transform.position.y < 0);
        Assert.All(ChildColliders(fall), c => Assert.False(c.enabled));
        Assert.Null(Find<Tire>().GetComponent<iTween>());
        Assert.True(drop.transform.position.y < 0);
        Assert.All(ChildColliders(drop), c => Assert.False(c.enabled));
        RollTo(97);
        // By z 97 the Pusher has launched the ball above y 3 and disabled its collider.
        Assert.True(Ball.instance.isFlying && BallAt.y > 3);
        Assert.False(Find<Pusher>().GetComponent<Collider>().enabled);
        RollTo(108);
        // The manual platform has moved to x 0 and the ball rests on it at y 0.5, the same height
        // as the bomb's raised position.
        Assert.Equal(0, platform.transform.position.x, 3);
        Assert.Equal(0.5f, BallAt.y, 3);
        Assert.False(fall.gameObject.activeSelf);
        int ended = 0;
        Play("retry");
        RollTo(97);
        // Subscribing after the retry and the launch means only this flight's landing is counted.
        Ball.instance.onEndFlying += () => ended++;
        Play("right 0.5", "wait 0.5");
        Assert.Equal(1, ended);
    }

    [Fact]
    public void HittingAnItemFailsTheRun()
    {
        Play("right 0.18", "wait 1");
        // Compared with == rather than Assert.Null so a destroyed ball counts as null through
        // UnityEngine.Object's equality.
        Assert.True(Ball.instance == null);
        Assert.True(Main.failScreen.activeSelf);
        Assert.Single(All<Transform>(), t => t.gameObject.name == "Item Effect");
    }

    [Fact]
    public void FallingOffTheEdgeFailsTheRun()
    {
        // Steering left for 0.4 s runs the ball off the track edge.
        Play("up 0.02", "left 0.4", "wait 1");
        Assert.True(BallAt.y < -1);
        // The fail screen waits until the ball has fallen for a while, not the moment it drops.
        Assert.False(Main.failScreen.activeSelf);
        Play("wait 1.5");
        Assert.True(Main.failScreen.activeSelf);
    }

    [Fact]
    public void TheFailScreenShowsAndSavesTheRun()
    {
        RollTo(14);
        Play("right 0.1", "wait 1");
        // Rolling to z 14 then hitting an obstacle gives 11 percent with 2 of 5 diamonds, shown
        // and saved for level 1.
        Assert.Equal("11%", Main.progressText.text);
        Assert.Equal("2/5", Main.failDiamondText.text);
        Assert.Equal(11, Utils.GetProgress(1));
        Assert.Equal(2, Utils.GetNumDiamond(1));
        Assert.True(MainCamera.instance.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
        Assert.Equal(0, Main.failScreen.transform.localPosition.x);
        Assert.EndsWith("% of players completed this level. Keep fighting, you can do it", Main.playerPercentText.text);
        Assert.Contains("Fail", Sounds);
    }

    [Fact]
    public void ReachingThePortalCompletesTheLevel()
    {
        // RollTo stops as soon as the status leaves Playing, so the target z is only an upper
        // bound.
        RollTo(200);
        Assert.True(Main.completeScreen.activeSelf);
        Assert.Equal("5/5", Main.winDiamondText.text);
        Assert.Equal(100, Utils.GetProgress(1));
        Assert.True(Find<CameraShake>().shaking);
        Assert.Equal(MainCamera.Status.Stop, MainCamera.instance.status);
        Assert.False(Music.instance.audioSource.isPlaying);
        Assert.Contains("Win", Sounds);
    }

    [Fact]
    public void UsingAShieldSpendsOneAndShowsIt()
    {
        CurrencyController.CreditBalance(2);
        // The retry loads the credited balance of 2; one press spends one.
        Play("retry", "press Shield");
        Assert.Equal(1, CurrencyController.GetBalance());
        Assert.Equal("1", Main.shieldText.text);
        Assert.True(Main.usingShield);
        Assert.Same(MonoUtils.instance.ballShield, Ball.instance.GetComponent<Renderer>().material);
        // With a shield left the bonus countdown is not started, so its action time stays at -1.
        Assert.Equal(-1, CUtils.GetActionTime("shield_bonus"));
        // Cleared by hand because a second press while a shield is in use is ignored.
        Main.usingShield = false;
        // Spending the last shield starts the bonus countdown.
        Play("press Shield");
        Assert.True(CUtils.GetActionTime("shield_bonus") > 0);
    }

    [Fact]
    public void AddingShieldsShowsAVideoOrTheShopWithAPromotedGame()
    {
        // With one promoted game installed, the shop offers the other one, whose store link is
        // opened below.
        Play("install com.example.skyhop", "press AddShield");
        Assert.True(Main.shopScreen.activeSelf && Main.installGameButton.activeSelf);
        Play("press InstallGame");
        Assert.Equal("market://details?id=com.example.tilerun", Application.openedURLs.Single());
        Assert.False(Main.shopScreen.activeSelf);
        // With a rewarded video ready, AddShield plays it instead of opening the shop.
        UnityAds.instance.rewardedVideoReady = true;
        CurrencyController.CreditBalance(3); // as the ad network's reward does
        Play("press AddShield");
        Assert.Equal("3", Main.shieldText.text);
        Assert.False(Main.shopScreen.activeSelf);
    }

    [Fact]
    public void AnInstalledPromotedGameIsAwardedOnce()
    {
        // The award is checked on resume, so installing happens between pause and resume.
        Play("install com.example.skyhop", "pause", "resume");
        Assert.Equal(20, CurrencyController.GetBalance());
        Assert.Equal("You have just received 20 shields", Toast.instance.messageText.text);
        Assert.True(Toast.instance.panel.activeSelf);
        // Waiting 1.6 s lets the toast close before the second award; the total of 40 shows each
        // game pays 20 once.
        Play("wait 1.6", "retry", "pause", "install com.example.tilerun", "resume");
        Assert.Equal(40, CurrencyController.GetBalance());
        Assert.False(Utils.IsReceivedAward("com.example.other"));
    }

    [Fact]
    public void TheBonusPaysFiveShieldsOnceAfterTheLastIsSpent()
    {
        CurrencyController.CreditBalance(1);
        // Spending the last shield starts a 600 s countdown; at 599.9 s nothing is paid yet.
        Play("retry", "press Shield", "wait 599.9");
        Assert.Equal(0, CurrencyController.GetBalance());
        Play("wait 0.2");
        Assert.Equal(5, CurrencyController.GetBalance());
        Assert.Equal("5", Main.shieldText.text);
        // With five shields in hand, another 600 s after a retry pays nothing more.
        Play("retry", "wait 600");
        Assert.Equal(5, CurrencyController.GetBalance());
    }

    [Fact]
    public void PurchaseCallbacksUpdateTheScreen()
    {
        Play("press RemoveAd");
        Assert.True(Main.removeAd.activeSelf);
        Main.OnAdRemoved();
        Assert.False(Main.removeAd.activeSelf);
        CurrencyController.CreditBalance(150);
        Main.OnShieldBought();
        Assert.Equal("150", Main.shieldText.text);
        // A three-digit balance sets the label's font size to 18.
        Assert.Equal(18, Main.shieldText.fontSize);
    }

    [Fact]
    public void ACameraShakeFadesAndIsNotRestartedWhileRunning()
    {
        CameraShake shake = Find<CameraShake>();
        Vector3 origin = shake.transform.position;
        MonoUtils.instance.ShakeCamera(0.5f, 0.05f);
        // The second call comes while the first shake is running and is ignored, so the decay
        // stays 0.05.
        MonoUtils.instance.ShakeCamera(2, 1);
        Assert.Equal(0.05f, shake.shake_decay);
        Engine.Run(0.1f);
        Assert.NotEqual(origin, shake.transform.position);
        Engine.Run(0.2f);
        Assert.False(shake.shaking);
        // Once the shake ends the camera returns to exactly its starting position.
        Assert.Equal(origin, shake.transform.position);
    }

    [Fact]
    public void TheThemeTurnsItsFirstMaterialBlack()
    {
        Assert.Equal(Color.black, Find<ThemeChanger>().materials[0].material.color);
    }

    [Fact]
    public void RecordsAreSavedThroughPlayerPrefs()
    {
        // The constructor's retry counts as the first attempt at level 1.
        Assert.Equal(1, Utils.GetNumAttempts(1));
        Play("retry");
        Assert.Equal(2, Utils.GetNumAttempts(1));
        Utils.SetAskRateTime();
        Assert.Equal(CUtils.GetCurrentTime(), Utils.GetAskRateTime(), 0);
        // A fractional value shows the ask-rate time is saved with sub-second precision rather
        // than whole seconds.
        Assert.NotEqual(System.Math.Round(Utils.GetAskRateTime()), Utils.GetAskRateTime());
    }
}
