/*
 * Each test drives one race through Play, mostly with text commands ("pref", "wait", "press",
 * "hit", "call", "set", "tilt") and sometimes by calling component methods or moving objects
 * directly, then asserts on components, UI text, PlayerPrefs and shared statics. Play.Race starts
 * every test on a fresh device, so prefs given to Race or Run before the race starts choose the
 * car, gun, steering, mode and environment. "wait" advances game time, so the timing windows below
 * (2.9 s versus 3.1 s, 0.5 s versus 1.1 s) bracket the moments the game changes state. Assertion
 * ranges tolerate frame-step timing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    [Fact]
    public void ChosenCarShowsWithItsGunSpeedHandlingAndSteeringControls()
    {
        // Car index 2, gun index 1 and button steering (Steer 0) are chosen before the race loads.
        Play.Race("pref SelectedCar 2", "pref SelectedGun 1", "pref Steer 0");
        CarController car = Play.Get<CarController>();

        // Only the chosen car's object is active; car 0, the default, stays hidden.
        Assert.True(car.selectedCar[2].activeSelf);
        Assert.False(car.selectedCar[0].activeSelf);
        // The gun models sit four levels below the car's first child; with SelectedGun 1 only
        // child 1 of that node is active, which gives the expected false, true, false.
        Transform guns = car.selectedCar[2].transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
        Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(gun => guns.GetChild(gun).gameObject.activeSelf));
        Assert.Equal(45, car.turnSpeed);
        Assert.True(car.steer_Buttons.activeSelf);
        Assert.False(car.steer_Accelorometer.activeSelf);
        // A race starts with 500 bullets, and the HUD shows the count as text.
        Assert.Equal("500", Play.Text("BulletsLeft"));
        Play.Run("wait 10");
        Assert.InRange(car.moveSpeed, 100, 101);
    }

    /// <summary>
    /// A 2.9 s wait still falls inside the intro, where the camera is parented and the car not yet
    /// controllable; 0.2 s more crosses the switch. At that point the intro's CameraScript and
    /// Animator are off, and the camera is free.
    /// </summary>
    [Fact]
    public void CameraFollowsTheIntroThenDetachesGivesControlAndPullsBackOnNos()
    {
        Play.Race();
        CarController car = Play.Get<CarController>();
        CameraFollow follow = Play.Get<CameraFollow>();
        Play.Run("wait 2.9");
        Assert.NotNull(follow.transform.parent);
        Assert.False(car.isCarControl);

        Play.Run("wait 0.2");
        Assert.Null(follow.transform.parent);
        Assert.True(car.isCarControl);
        Assert.False(Play.Get<CameraScript>().enabled);
        Assert.False(follow.GetComponent<Animator>().enabled);
        // Holding NOS for 2 s pulls the follow distance out to at least 18.
        Play.Run("press N", "wait 2", "release N");
        Assert.True(follow.distance >= 18);

        // The truck is placed 2 units behind the car so that one short wait brings the camera
        // height to 8.
        GameObject.Find("ZombieTruck").transform.position = car.transform.position - new Vector3(0, 0, 2);
        Play.Run("wait 0.05");
        Assert.Equal(8, follow.height);
    }

    [Fact]
    public void CarRampsUpShowsTheHudAndSteersByTurningOrSlidingWithinTheRoad()
    {
        // Button steering is chosen, so the arrow keys turn the car.
        Play.Race("pref Steer 0");
        CarController car = Play.Get<CarController>();
        Play.Run("wait 8");
        Assert.InRange(car.moveSpeed, 80, 81);
        // The HUD texts follow the car's values: speed truncated to an int, distance with two
        // decimals ("F"), and score as (int)(distance × 2000). For example, 0.05 km shows a score
        // of 100.
        Assert.Equal(((int)car.moveSpeed).ToString(), Play.Text("Speed"));
        Assert.Equal(car.distanceCovered.ToString("F"), Play.Text("Distance"));
        Assert.Equal(((int)(car.distanceCovered * 2000)).ToString(), Play.Text("Score"));

        Play.Run("press LeftArrow", "wait 0.5");
        // A negative rotation.y shows that the car is turned, not just shifted, while it moves
        // left.
        Assert.True(car.transform.rotation.y < 0);
        Assert.True(car.transform.position.x < 0);
        Play.Run("wait 10", "release LeftArrow", "wait 0.05");
        // After 10 s more of holding left, the car stops at x = -7, the road's left bound.
        Assert.Equal(-7, car.transform.position.x, 3);

        // Changing the Steer pref mid-race switches to tilt steering; a full tilt slides the car
        // to x = 7 within 1 s while its rotation stays at 0.
        Play.Run("pref Steer 1", "tilt 1", "wait 1");
        Assert.Equal(7, car.transform.position.x, 3);
        Assert.Equal(0, car.transform.rotation.y, 3);
        // With tilt back at 0, half a second of the left arrow moves the car from x = 7 down to
        // between 1 and 3.
        Play.Run("tilt 0", "press LeftArrow", "wait 0.5", "release LeftArrow", "wait 0.05");
        Assert.InRange(car.transform.position.x, 1, 3);
    }

    [Fact]
    public void NosBoostsTowardOneAndAHalfTimesSpeedWhileBothBarsDrainUntilReleasedOrEmpty()
    {
        Play.Race();
        CarController car = Play.Get<CarController>();
        // Eight seconds of normal driving come before the boost, so moveSpeed above 90 shows the
        // NOS gain over the roughly 80 reached by then.
        Play.Run("wait 8", "press N", "wait 1");
        Assert.True(car.nosEffect[0].activeSelf);
        Assert.True(car.moveSpeed > 90);
        // One second of NOS leaves the bar at about 0.7, and the second bar always mirrors it.
        Assert.InRange(car.nosBar.fillAmount, 0.69f, 0.71f);
        Assert.Equal(car.nosBar.fillAmount, car.nosBar2.fillAmount);

        Play.Run("release N", "wait 0.5");
        // Once released, the bar is read after 0.5 s and again after another 0.5 s; equal readings
        // show that it neither drains nor refills.
        float level = car.nosBar.fillAmount;
        Play.Run("wait 0.5");
        Assert.False(car.nosEffect[0].activeSelf);
        Assert.Equal(level, car.nosBar.fillAmount);

        // Holding NOS again for 3 s empties the bar, which switches the effect off while the speed
        // stays boosted.
        Play.Run("press N", "wait 3");
        Assert.Equal(0, car.nosBar.fillAmount);
        Assert.False(car.nosEffect[0].activeSelf);
        Assert.InRange(car.moveSpeed, 110, 120.5f);
        Play.Run("release N");
    }

    [Fact]
    public void NosIsRefusedWithAnEmptyBarOrAfterACrash()
    {
        Play.Race();
        CarController car = Play.Get<CarController>();
        // NosButton_Pressed checks nosBar2, so emptying only that bar is enough to refuse the
        // boost.
        car.nosBar2.fillAmount = 0;
        car.NosButton_Pressed();
        Assert.False(car.nosEffect[0].activeSelf);

        // With a full bar, only the crash from CarHit_GameOver still blocks NOS.
        car.nosBar2.fillAmount = 1;
        car.CarHit_GameOver();
        car.NosButton_Pressed();
        Assert.False(car.nosEffect[0].activeSelf);
    }

    [Fact]
    public void RunningOverAZombieCountsOnceAndAnUnhurtZombieAtTheBodyTakesHealthToTheEnd()
    {
        Play.Race();
        CarController car = Play.Get<CarController>();
        // Bars start at 0.5, so the single counted kill's 0.1 NOS reward is visible as 0.6.
        car.nosBar.fillAmount = car.nosBar2.fillAmount = 0.5f;
        // The same zombie is hit twice; the kill count of 1 shows that the second hit is ignored.
        Play.Run("hit Car Zombie", "hit Car Zombie");

        Assert.Equal(1, PlayerPrefs.GetInt("ZombieKill"));
        Assert.Equal("1", Play.Text("Kills"));
        Assert.Equal(0.6f, car.nosBar.fillAmount, 3);
        GameObject runOver = GameObject.FindGameObjectsWithTag("Zombie").Single(z => z.GetComponent<ZombieController>().isHit);
        // A run-over zombie keeps isHit, has its first child flattened to y scale 0.2 and its
        // second child shown.
        Assert.Equal(0.2f, runOver.transform.GetChild(0).localScale.y);
        Assert.True(runOver.transform.GetChild(1).gameObject.activeSelf);

        Image health = car.carBody.GetComponent<CarHealthController>().healthBar;
        // Touching the body of a zombie already run over costs no health; an unhurt zombie costs
        // 0.1 (1 to 0.9).
        Engine.Contact(car.carBody, runOver);
        Assert.Equal(1, health.rectTransform.localScale.x);
        GameObject unhurt = GameObject.FindGameObjectsWithTag("Zombie").First(z => !z.GetComponent<ZombieController>().isHit);
        Engine.Contact(car.carBody, unhurt);
        Assert.Equal(0.9f, health.rectTransform.localScale.x, 3);
        // Nine more hits at 0.1 each bring the ten-hit total to a scale of 0 and show the
        // game-over screen.
        for (int hit = 0; hit < 9; hit++)
            Engine.Contact(car.carBody, unhurt);
        Assert.True(Play.Get<GameController>().gameOverScreen.activeSelf);
    }

    [Fact]
    public void SpaceShootsFromTheMuzzleAndABulletKillsAZombieOrIsSpentOnTraffic()
    {
        Play.Race();
        GameController game = Play.Get<GameController>();
        // Space fires one bullet from the first muzzle placeholder, moving along +z at 500, and
        // takes one from the shared bullet count.
        Play.Run("press Space", "release Space", "wait 0.05");
        GameObject bullet = GameObject.Find("Bullet(Clone)");
        Assert.InRange(bullet.transform.position.z, game.bulletPlaceHolder[0].position.z, game.bulletPlaceHolder[0].position.z + 20);
        Assert.Equal(500, bullet.GetComponent<Rigidbody>().velocity.z, 1);
        Assert.Equal(499, CALROLINGlobalVariables.User_Bullets);

        // A bullet hitting a zombie counts a kill and is itself destroyed.
        Play.Run("hit Bullet(Clone) Zombie");
        Assert.Equal(1, PlayerPrefs.GetInt("ZombieKill"));
        Assert.Equal("122", game.timer.text);
        Assert.Null(GameObject.Find("Bullet(Clone)"));

        // A traffic car is spawned by hand 50 ahead; a bullet that hits it is removed as well.
        Object.Instantiate(Play.Get<SpawnTraffic>().trafficCars[0], new Vector3(0, 0, 50), Quaternion.identity);
        Play.Run("call GameController Fire", "hit Bullet(Clone) Traffic");
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void HoldingTheFireButtonShootsAndEachShotTakesABulletUntilNoneAreLeft()
    {
        Play.Race();
        // FireDown and FireUp bracket 0.5 s of automatic fire; between 20 and 40 shots are allowed
        // for frame timing. Each shot lowers User_Bullets and the HUD by one.
        Play.Run("call GameController FireDown", "wait 0.5", "call GameController FireUp", "wait 0.1");
        int shot = GameObject.FindGameObjectsWithTag("Bullet").Length;
        Assert.InRange(shot, 20, 40);
        Assert.Equal(500 - shot, CALROLINGlobalVariables.User_Bullets);
        Assert.Equal((500 - shot).ToString(), Play.Text("BulletsLeft"));

        // With User_Bullets forced to 0, Fire spawns no bullet, so the tagged count stays
        // unchanged.
        CALROLINGlobalVariables.User_Bullets = 0;
        Play.Run("call GameController Fire");
        Assert.Equal(shot, GameObject.FindGameObjectsWithTag("Bullet").Length);
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 2)]
    [InlineData(2, 1)]
    public void HurdleStandsUntilTheGunsNumberOfHitsThenBursts(int gun, int hitsNeeded)
    {
        Play.Race("pref SelectedGun " + gun);
        GameObject hurdle = Object.Instantiate(Play.Get<GameController>().hurdles[0], new Vector3(0, 0, 50), Quaternion.identity);
        // The loop lands hitsNeeded − 1 hits (two for gun 0, none for gun 2); each one uses up its
        // bullet and leaves the hurdle standing.
        for (int hit = 1; hit < hitsNeeded; hit++)
            Play.Run("call GameController Fire", "hit Bullet(Clone) Hurdle");
        Assert.True(hurdle.activeInHierarchy);
        Assert.Null(GameObject.Find("Bullet(Clone)"));

        // The final hit deactivates the hurdle and spawns an explosion.
        Play.Run("call GameController Fire", "hit Bullet(Clone) Hurdle");
        Assert.False(hurdle.activeInHierarchy);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void HurdlesSpawnAheadFasterEveryHalfMinuteAndHittingOneEndsTheRun()
    {
        // TrafficMode 1 keeps SpawnTraffic disabled and spawns hurdles instead.
        Play.Race("pref TrafficMode 1");
        CarController car = Play.Get<CarController>();
        Assert.False(Play.Get<SpawnTraffic>().enabled);
        Play.Run("wait 5.1");
        GameObject first = GameObject.FindGameObjectsWithTag("Hurdle").Single();
        // The first hurdle appears about 5 s in, 290 to 300 units ahead of the car.
        Assert.InRange(first.transform.position.z - car.transform.position.z, 290, 300);

        // At 29.1 s there are 3 hurdles and at 99.1 s there are 9 or 10, more than a steady rate
        // from the first gap would give.
        Play.Run("wait 24");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Hurdle").Length);
        Play.Run("wait 70");
        Assert.InRange(GameObject.FindGameObjectsWithTag("Hurdle").Length, 9, 10);

        // A hurdle crash sets isHit and ends the run, but unlike traffic it leaves CarCollided
        // false.
        Play.Run("hit Car Hurdle");
        Assert.True(car.isHit);
        Assert.False(CALROLINGlobalVariables.CarCollided);
        Assert.True(Play.Get<GameController>().gameOverScreen.activeSelf);
    }

    [Fact]
    public void TrafficModeSpawnsTrafficThatEndsTheRunAndASideLimitCostsSpeedAndNos()
    {
        Play.Race("pref TrafficMode 2");
        CarController car = Play.Get<CarController>();
        // The boost is active before the side limit is hit, so the test can show that hitting the
        // limit both cuts 10 from the speed and stops NOS.
        Play.Run("wait 8", "press N", "wait 0.1");
        float speed = car.moveSpeed;
        Play.Run("hit Car Limit");
        Assert.Equal(speed - 10, car.moveSpeed, 3);
        Assert.False(car.nosEffect[0].activeSelf);
        Play.Run("release N");

        // TrafficMode 2 enables SpawnTraffic, and a traffic collision sets CarCollided and ends
        // the run.
        Assert.True(Play.Get<SpawnTraffic>().enabled);
        Assert.NotNull(GameObject.Find("Traffic(Clone)"));
        Play.Run("hit Car Traffic");
        Assert.True(CALROLINGlobalVariables.CarCollided);
        Assert.True(Play.Get<GameController>().gameOverScreen.activeSelf);
    }

    [Fact]
    public void WonMissionShowsTheRewardThatItAddedToTheCash()
    {
        Play.Race("pref GameMode 3");
        CarController car = Play.Get<CarController>();
        GameController game = Play.Get<GameController>();
        // LastMissionPlayer selects the mission and reward; mission 3 hides the timer, and the
        // mission label hides after about 5 s.
        int mission = PlayerPrefs.GetInt("LastMissionPlayer");
        Assert.True(game.missionLabel.gameObject.activeSelf);
        Play.Run("wait 5.1");
        Assert.False(game.missionLabel.gameObject.activeSelf);
        Assert.Equal(mission != 3, game.timer.gameObject.activeSelf);

        // Before the crash, the car is moved to z = 7000 and given 20 kills and a Time of 0, so
        // that whichever mission is set counts as won.
        car.transform.position = new Vector3(0, 0, 7000);
        Play.Run("wait 0.02", "pref ZombieKill 20", "pref Time 0", "call CarController CarHit_GameOver");

        // Rewards are indexed by mission − 1; for example, mission 2 gives 300.
        int reward = new[] { 500, 300, 400 }[mission - 1];
        Assert.Equal("Mission Complete \n" + reward, game.missionStatusText.GetComponent<Text>().text);
        // The saved cash is the run's pay ((int)(distance × 120 + 200)) plus the reward, and the
        // mission's played counter reads 2.
        Assert.Equal((int)(car.distanceCovered * 120 + 200) + reward, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(2, PlayerPrefs.GetInt("Mission" + mission + "Played"));
    }

    [Fact]
    public void GameOverShowsTheRunPaysItsCashThenStopsTimeAndShowsAds()
    {
        // With ads enabled and 100 cash already saved, the added payout and the ad calls can both
        // be checked.
        Play.Race("pref GameMode 1", "pref RemoveAds 0", "pref TotalCash 100");
        CarController car = Play.Get<CarController>();
        GameController game = Play.Get<GameController>();
        // during the intro, before CameraFollow takes the camera
        Play.Run("wait 1", "hit Car Zombie", "call CarController CarHit_GameOver");

        Assert.True(game.gameOverScreen.activeSelf);
        Assert.Equal(((int)(car.distanceCovered * 2000)).ToString(), Play.Text("TotalScore"));
        Assert.Equal("1", Play.Text("TotalKills"));
        Assert.Equal(car.distanceCovered.ToString("F") + " KM", Play.Text("TotalDistance"));
        // In this mode the payout is (int)(distance × 120 + 10); 0.5 km, for example, pays 70. The
        // total adds it to the 100 already saved, and the displayed score also becomes the high
        // score.
        int cash = (int)(car.distanceCovered * 120 + 10);
        Assert.Equal(cash.ToString(), Play.Text("TotalCash"));
        Assert.Equal(100 + cash, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(PlayerPrefs.GetInt("HighScore").ToString(), Play.Text("TotalScore"));

        // After game over the camera moves forward more than 40 units within 0.5 s. Time is
        // stopped between 0.5 s and 1.1 s after, and then the banner and one interstitial are
        // shown.
        float cameraZ = game.cameraFollwer.transform.position.z;
        Play.Run("wait 0.5");
        Assert.True(game.cameraFollwer.transform.position.z > cameraZ + 40);
        Assert.Equal(1, Time.timeScale);
        Play.Run("wait 0.6");
        Assert.Equal(0, Time.timeScale);
        Assert.True(GoogleAd.Instance.bannerShown);
        Assert.Equal(1, GoogleAd.Instance.interstitialsShown);
    }

    [Fact]
    public void CarPushedBehindTheTruckEndsTheRunOnce()
    {
        Play.Race("pref GameMode 1");
        // Three limit hits after a zombie hit push the car behind the truck. A saved cash of
        // exactly 10 (the base payout with almost no distance) shows that the run ended and paid
        // only once.
        Play.Run("hit Car Zombie", "hit Car Limit", "hit Car Limit", "hit Car Limit", "wait 4");

        Assert.True(Play.Get<CarController>().isHit);
        Assert.Equal(10, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void EnvironmentPicksItsSceneryAndGroundMaterial()
    {
        // Each environment value 1 to 3 activates only its own scenery. Environment 1 uses ground
        // material 0, and the others use material 1, on every piece of both tracks.
        foreach (int enviorment in new[] { 1, 2, 3 })
        {
            Play.Race("pref Enviorment " + enviorment);
            GameController game = Play.Get<GameController>();
            Assert.Equal(new[] { 1, 2, 3 }.Select(i => i == enviorment), game.enviorments.Select(e => e.activeSelf));
            Material ground = game.enviormentGroundMaterial[enviorment == 1 ? 0 : 1];
            Assert.All(game.track1.Concat(game.track2), track => Assert.Same(ground, track.GetComponent<MeshRenderer>().material));
        }
    }

    [Fact]
    public void TrackPiecesJumpAheadAndRoadsidePropsComeBackOnTheirSide()
    {
        Play.Race("pref Enviorment 1");
        CarController car = Play.Get<CarController>();
        GameController game = Play.Get<GameController>();
        Play.Run("wait 8");

        // After 8 s the first track piece has jumped ahead to z = 1000 while the second is at 250.
        Assert.Equal(1000, game.track1[0].transform.position.z);
        Assert.Equal(250, game.track1[1].transform.position.z);
        // The first two roadside props must lie within 450 ahead of the car, between 15 and 35
        // from the centre, and on the side their left flag names.
        foreach (ProbController prop in new[] { 0, 1 }.Select(i => game.enviorments[0].transform.GetChild(i).GetComponent<ProbController>()))
        {
            Assert.InRange(prop.transform.position.z, car.transform.position.z, car.transform.position.z + 450);
            Assert.InRange(System.Math.Abs(prop.transform.position.x), 15, 35);
            Assert.Equal(prop.left, prop.transform.position.x < 0);
        }
    }

    [Fact]
    public void EscapePausesWithAdsAndMutedSoundsResumeUndoesItRestartAndMenuLoadTheirScenes()
    {
        Play.Race("pref RemoveAds 0");
        Button_Manager buttons = Play.Get<Button_Manager>();
        // Escape pauses: time stops, the pause screen shows, and only sound sources 0, 1 and 6
        // stay enabled. Because ads are on here, the banner and an interstitial are shown.
        Play.Run("press Escape", "release Escape", "wait 0.05");
        Assert.Equal(0, Time.timeScale);
        Assert.True(buttons.pausedScreen.activeSelf);
        Assert.Equal(new[] { true, true, false, false, false, false, true }, buttons.soundAudioSource.Select(s => s.GetComponent<AudioSource>().enabled));
        Assert.True(GoogleAd.Instance.bannerShown);
        Assert.Equal(1, GoogleAd.Instance.interstitialsShown);

        // A second Escape resumes: time runs, all sounds are enabled again, and the banner hides.
        Play.Run("press Escape", "release Escape", "wait 0.05");
        Assert.Equal(1, Time.timeScale);
        Assert.False(buttons.pausedScreen.activeSelf);
        Assert.All(buttons.soundAudioSource, s => Assert.True(s.GetComponent<AudioSource>().enabled));
        Assert.False(GoogleAd.Instance.bannerShown);

        // Bullets are lowered first so that Restart's reset to 500 is visible; Restart reloads
        // build index 2 with time running.
        CALROLINGlobalVariables.User_Bullets = 3;
        Play.Run("call Button_Manager Paused", "call Button_Manager Restart");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(500, CALROLINGlobalVariables.User_Bullets);
        // The short wait lets the reloaded scene run before its buttons are used; Menu then loads
        // build index 0 with time restored.
        Play.Run("wait 0.02", "call Button_Manager Paused", "call Button_Manager Menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RaceSettingsSyncWithThePrefsSaveAndApplyAndEscapeClosesThem()
    {
        Play.Race();
        Button_Manager buttons = Play.Get<Button_Manager>();
        // The settings screen opens with the music toggle on and the sound slider at 1, taken from
        // the prefs.
        Play.Run("call Button_Manager Setting");
        Assert.True(buttons.settingScreen.activeSelf);
        Assert.True(buttons.musicToggle.isOn);
        Assert.Equal(1, buttons.soundSlider.GetComponent<Slider>().value);

        // Each "set" changes a control and the matching ValChange call saves it to prefs and
        // applies it. Music off hides its slider and disables the music source, while the sound
        // volume 0.5 reaches every sound source.
        Play.Run("set MusicToggle off", "call Button_Manager MusicToggleValChange");
        Assert.Equal(0, PlayerPrefs.GetInt("IsMusic"));
        Assert.False(buttons.musicSlider.activeSelf);
        Assert.False(buttons.musicAudioSource.GetComponent<AudioSource>().enabled);
        Play.Run("set SoundSlider 0.5", "call Button_Manager SoundSliderValChange");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVal"));
        Assert.All(buttons.soundAudioSource, s => Assert.Equal(0.5f, s.GetComponent<AudioSource>().volume));
        Play.Run("set SoundToggle off", "call Button_Manager SoundToggleValChange");
        Assert.Equal(0, PlayerPrefs.GetInt("IsSound"));
        Assert.All(buttons.soundAudioSource, s => Assert.False(s.GetComponent<AudioSource>().enabled));
        // Turning sound back on during the race enables only sources 0, 1 and 6, the same set as
        // while paused.
        Play.Run("set SoundToggle on", "call Button_Manager SoundToggleValChange");
        Assert.Equal(new[] { true, true, false, false, false, false, true }, buttons.soundAudioSource.Select(s => s.GetComponent<AudioSource>().enabled));

        Play.Run("press Escape", "release Escape", "wait 0.05");
        Assert.False(buttons.settingScreen.activeSelf);
        Assert.False(buttons.pausedScreen.activeSelf);
    }

    [Fact]
    public void DayAndNightSetLightsFogSkyAndHeadlightsAndTheRaceStartsWithTheSavedOne()
    {
        Play.Race();
        Button_Manager buttons = Play.Get<Button_Manager>();
        // NightController stores Light = 1 and applies the day light, day skybox and day fog, with
        // all headlights off.
        Play.Run("call Button_Manager NightController");
        Assert.Equal(1, PlayerPrefs.GetInt("Light"));
        Assert.True(buttons.dayDirectionalLight.activeSelf);
        Assert.False(buttons.nightDirectionalLight.activeSelf);
        Assert.Same(buttons.daySkybox, RenderSettings.skybox);
        Assert.Equal(buttons.dayFogColor, RenderSettings.fogColor);
        Assert.All(buttons.carsHeadLights, light => Assert.False(light.activeSelf));

        // After Restart, the saved Light value selects the day skybox again. Button_Manager is
        // fetched again because the old reference belonged to the unloaded scene.
        Play.Run("call Button_Manager Restart", "wait 0.02");
        buttons = Play.Get<Button_Manager>();
        Assert.Same(buttons.daySkybox, RenderSettings.skybox);
        // DayController stores Light = 0, sets the night skybox and turns the headlights on.
        Play.Run("call Button_Manager DayController");
        Assert.Equal(0, PlayerPrefs.GetInt("Light"));
        Assert.Same(buttons.nightSkybox, RenderSettings.skybox);
        Assert.All(buttons.carsHeadLights, light => Assert.True(light.activeSelf));
    }

    [Fact]
    public void SteeringChoiceSavesSteerAndSwitchesTheControls()
    {
        Play.Race("pref Steer 1");
        Button_Manager buttons = Play.Get<Button_Manager>();
        Assert.True(buttons.steer_Accelorometer.activeSelf);
        // Each steering button stores its Steer value (0 for buttons, 1 for tilt) and shows only
        // the matching control set.
        Play.Run("call Button_Manager Steer_Buttons");
        Assert.Equal(0, PlayerPrefs.GetInt("Steer"));
        Assert.True(buttons.steer_Buttons.activeSelf);
        Assert.False(buttons.steer_Accelorometer.activeSelf);
        Play.Run("call Button_Manager Steer_Accelometer");
        Assert.Equal(1, PlayerPrefs.GetInt("Steer"));
        Assert.False(buttons.steer_Buttons.activeSelf);
        Assert.True(buttons.steer_Accelorometer.activeSelf);
    }
}
