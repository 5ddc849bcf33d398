/*
 * Tests for the HUD, menus, settings, save files, ads, timers and moving scene objects, each
 * driven through the scene harness. A test starts the scene, acts on it with clicks, waits,
 * messages or flights, then checks UI text, sprites, audio flags, saved data and object state.
 * Restart reloads the scene, and the checks after it rely on PlayerPrefs and the save files
 * keeping what the first run wrote. SpriteOf lets toggles and buttons be checked by the name of
 * the sprite they show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameUiTests : SceneTest
{
    [Fact]
    public void APickupSpinsOutAfterTheAircraftPaysSlidesInTheCounterAndStaysGoneAfterARestart()
    {
        Start();
        // The second pickup is the one collected, and the counter's rest position is kept so its
        // slide and return can be measured against it.
        Transform coin = S.PickUps.transform.GetChild(1);
        Vector3 home = S.PickUpCounter.transform.localPosition;
        Assert.Equal("0/3", S.PickUpText.text);
        int jingles = Played("PickUp");
        // The flight stops once the profile cash reaches 1500, which is the sign that the pickup
        // paid out. The assertion needs that to happen.
        Assert.True(Player.FlyTo(coin.position, () => GameHandler.Profile.Cash == 1500));
        Player.Wait(0.3f);
        Assert.Equal("1/3", S.PickUpText.text);
        // While the count updates, the counter sits 150 units left of its rest position, checked
        // to one decimal place.
        Assert.Equal(home.x - 150, S.PickUpCounter.transform.localPosition.x, 1);
        // The coin is pulled onto the aircraft's position as it spins out.
        Assert.Equal(S.Aircraft.transform.position, coin.position);
        Assert.Equal(jingles + 1, Played("PickUp"));
        // The reward is already in the saved progress file, not only in the in-memory profile.
        Assert.Equal(1500, Data.LoadProgress().Cash);
        Player.Wait(3);
        // Unity's overloaded == makes a destroyed object compare equal to null, so this shows the
        // coin was destroyed within the 3 seconds.
        Assert.True(coin == null);
        Assert.Equal(home, S.PickUpCounter.transform.localPosition);
        // Cash is shown zero-padded to eight digits.
        Assert.Equal("00001500", S.CashText.text);

        Restart();
        // After the restart only two pickups are left, so the collected one is not spawned again.
        Assert.Equal(2, S.PickUps.transform.childCount);
        Assert.Null(S.PickUps.transform.FindChild("PickUp 1"));
        Assert.Equal("1/3", S.PickUpText.text);
        Assert.Equal("00001500", S.CashText.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PauseStopsTimeSwitchesOffControlsParticlesAndSoundsAndResumeRestoresThem()
    {
        Start();
        // Full engine power keeps the aircraft moving, so an unchanged position during the pause
        // can only come from stopped time.
        S.Cockpit.EnginePower = 1;
        Player.Wait(1);
        Host.Click(S.PauseButton.gameObject);
        Vector3 at = S.Aircraft.transform.position;
        Player.Wait(1);
        // Exact equality: the aircraft did not move at all during one second of pause.
        Assert.Equal(at, S.Aircraft.transform.position);
        Assert.True(S.PauseMenu.activeSelf);
        // None of the cockpit, the touch controls or the stick stays active while paused.
        Assert.False(S.Cockpit.enabled || S.TouchControls.enabled || S.Stick.gameObject.activeSelf);
        Assert.True(S.Clouds.isPaused);
        Assert.False(S.Music.isPlaying);
        Assert.True(S.Sounds.mute);

        Host.Click(S.Resume.gameObject);
        Player.Wait(0.5f);
        // Half a second after resuming, the aircraft has moved again.
        Assert.NotEqual(at, S.Aircraft.transform.position);
        Assert.False(S.PauseMenu.activeSelf);
        Assert.True(S.Cockpit.enabled && S.TouchControls.enabled && S.Stick.gameObject.activeSelf);
        Assert.True(S.Clouds.isPlaying && S.Music.isPlaying && !S.Sounds.mute);

        // A source the player muted stays muted through a pause.
        Host.Click(S.SoundButton.gameObject);
        // A pause and resume after the player mutes the sound must bring back the player's mute,
        // not switch the sound on.
        Host.Click(S.PauseButton.gameObject);
        Host.Click(S.Resume.gameObject);
        Assert.True(S.Sounds.mute);
    }

    [Fact]
    public void MuteButtonsSaveTheirPrefsMuteTheSourcesShowTheSavedStateOnTheNextStartAndJinglesPlay()
    {
        Start();
        // Each button starts on, so one click each turns both sources off.
        Host.Click(S.SoundButton.gameObject);
        Host.Click(S.MusicButton.gameObject);
        Assert.True(S.Sounds.mute && S.Music.mute);
        Assert.Equal("SoundButtonOff", SpriteOf(S.SoundButton));
        Assert.Equal("MusicButtonOff", SpriteOf(S.MusicButton));

        // After the restart the saved prefs give the same muted sources and off sprites.
        Restart();
        Assert.True(S.Sounds.mute && S.Music.mute);
        Assert.Equal("SoundButtonOff", SpriteOf(S.SoundButton));
        Assert.Equal("MusicButtonOff", SpriteOf(S.MusicButton));
        Host.Click(S.SoundButton.gameObject);
        Assert.False(S.Sounds.mute);
        Assert.Equal("SoundButtonOn", SpriteOf(S.SoundButton));
        // The prefs store 1 for enabled and 0 for muted. Sound was switched back on and music was
        // left off.
        Assert.Equal(1, PlayerPrefs.GetInt("AudioConfig_Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("AudioConfig_Music"));

        // Trying to buy the five-nitro pack plays the NoCash clip first in the expected list.
        Host.Click(S.ShopButton.gameObject);
        Host.Click(S.NitroFive.gameObject);
        // Each message plays a clip in order. on_package also plays BeaconEnter, so that name
        // appears twice.
        foreach (string m in new[] { "on_beacon", "on_ring", "on_package", "mission_complete", "purchase" })
        {
            MessageDispatcher.SendMessage(m);
        }
        // PickUp clips are left out of the comparison, so only the shop and message clips are
        // checked, in order.
        Assert.Equal(new[] { "NoCash", "BeaconEnter", "RingEnter", "BeaconEnter", "MissionSuccess", "Purchase" },
            S.GameHandler.GetComponent<AudioSource>().PlayedClips.Select(c => c.name).Where(c => c != "PickUp"));
    }

    [Fact]
    public void TheSteadyCameraToggleIsSavedAndAppliedToTheFollowCamera()
    {
        Start();
        // The steady camera starts off, both on the follow camera and on the toggle.
        Assert.False(S.AutoCam.m_FollowVelocity || S.CameraToggle.isOn);
        Host.Click(S.CameraToggle.gameObject);
        Assert.True(S.AutoCam.m_FollowVelocity);
        Assert.Equal("CameraButtonOn", SpriteOf(S.CameraToggle));

        // The setting survives a restart. Switching it off and restarting again shows that the off
        // state is saved too.
        Restart();
        Assert.True(S.AutoCam.m_FollowVelocity && S.CameraToggle.isOn);
        Assert.Equal("CameraButtonOn", SpriteOf(S.CameraToggle));
        Host.Click(S.CameraToggle.gameObject);
        Restart();
        Assert.False(S.AutoCam.m_FollowVelocity || S.CameraToggle.isOn);
        Assert.Equal("CameraButtonOff", SpriteOf(S.CameraToggle));
    }

    [Fact]
    public void HintsShowOneAfterAnotherByPriorityInTheirColour()
    {
        Start();
        // Reflection reads the private static queue and empties it, so hints queued while the
        // scene started cannot get in ahead of the two added here. The field can still be null.
        IList queued = (IList)typeof(InfoQueue).GetField("list", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        if (queued != null)
        {
            queued.Clear();
        }
        InfoQueue.AddMessage("Check the radar.", 0x33B976FF);
        // The third argument, 100, is a priority. This hint is added second but is shown first.
        InfoQueue.AddMessage("Crashed!", 0xFF5555FF, 100);
        InfoQueue.NextMessage();
        // The text is wrapped in a rich-text colour tag, with the colour argument written as eight
        // hex digits.
        Assert.Equal("<color=#FF5555FF>Crashed!</color>", S.InfoText.text);
        // At 4.9 s the high-priority hint is still shown, and by 5.1 s the next one has replaced
        // it. Each hint therefore lasts roughly five seconds.
        Player.Wait(4.9f);
        Assert.Equal("<color=#FF5555FF>Crashed!</color>", S.InfoText.text);
        Player.Wait(0.2f);
        Assert.Equal("<color=#33B976FF>Check the radar.</color>", S.InfoText.text);
    }

    [Fact]
    public void SaveDataKeepsPlainDataDeletesFilesAndRefusesATypeOutsideTheGame()
    {
        Start();
        string dir = Application.persistentDataPath;
        // A dictionary of int arrays survives a save and load unchanged.
        Data.SaveObject(new Dictionary<string, int[]> { { "a", new[] { 1, 2 } } }, "Plain");
        Assert.Equal(new[] { 1, 2 }, Data.LoadObject<Dictionary<string, int[]>>("Plain")["a"]);
        // Loading a name that has no file returns null, not an exception.
        Assert.Null(Data.LoadObject<CheckList>("Missing"));
        // System.Version is rejected on load whether it is saved on its own, inside a generic list
        // or inside an array. The type check therefore reaches element types too.
        foreach (object foreign in new object[] { new Version(1, 0), new List<Version>(), new[] { new Version() } })
        {
            Data.SaveObject(foreign, "Foreign");
            Assert.Throws<SerializationException>(() => Data.LoadObject<object>("Foreign"));
        }
        // Copying a rejected file over the profile shows that LoadProgress applies the same check.
        File.Copy(dir + "/Foreign.dat", dir + "/PlayerProfile.dat", true);
        Assert.Throws<SerializationException>(() => Data.LoadProgress());

        // DeleteData removes only the named file. Foreign.dat still exists afterwards.
        Data.DeleteData("Plain");
        Assert.False(File.Exists(dir + "/Plain.dat"));
        Assert.True(File.Exists(dir + "/Foreign.dat"));
        // DeleteAllFiles empties the data folder, but the Tutorial pref stays at 1, so prefs are
        // not cleared.
        Data.DeleteAllFiles();
        Assert.Empty(Directory.GetFiles(dir));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
    }

    [Fact]
    public void AShownAdEndsInItsFailCallbackAndAServedOneAfterAFailureInItsCloseCallback()
    {
        Start();
        // The ad component is put on a new, bare object and not taken from the scene.
        ShowMediatedAdOnLoad ad = new GameObject("Ad").AddComponent<ShowMediatedAdOnLoad>();
        int failed = 0, closed = 0;
        ad.OnFailCallBack += () => failed++;
        ad.OnCloseCallBack += () => closed++;
        // The first show ends in the fail callback within 0.1 s, and the close callback does not
        // run.
        ad.Show();
        Player.Wait(0.1f);
        Assert.Equal(1, failed);
        Assert.Equal(0, closed);
        // A show after that failure, followed by the ads handler's continue signal, runs the close
        // callback once.
        ad.Show();
        AdsHandler.Instance.onContinue();
        Assert.Equal(1, closed);
    }

    [Fact]
    public void SceneBehavioursSpinScrollFaceTheCameraFlyTheWindsockMeasureTheGroundAndFogUnderWater()
    {
        // With the tutorial not done, the tutorial mission and its beacons are present in the
        // scene.
        Start(tutorialDone: false);
        Transform coin = S.PickUps.transform.GetChild(1), plane = S.Aircraft.transform, sock = S.Windsock.transform;
        Transform beacon = S.TutorialMission.CheckPoints[0].Beacon.transform;
        Material water = S.Water.GetComponent<Renderer>().materials[0];
        AltitudeCalculator altitude = S.Aircraft.GetComponent<AltitudeCalculator>();
        WheelContactChecker wheels = S.Aircraft.GetComponent<WheelContactChecker>();
        // The start angle, texture offset and time are recorded, so the rates can be checked
        // against the real time that passed.
        float spin = coin.localEulerAngles.y, scroll = water.GetTextureOffset("_MainTex").x, t = Time.time;
        Player.Wait(1);
        // The coin spins at 90 degrees per second. After about one second its yaw has grown by
        // about 90, checked to one decimal place.
        Assert.Equal(spin + 90 * (Time.time - t), coin.localEulerAngles.y, 1);
        // The water texture scrolls 0.05 per second along x, checked to four decimal places.
        Assert.Equal(scroll + 0.05f * (Time.time - t), water.GetTextureOffset("_MainTex").x, 4);
        // A dot product above 0.999 means the beacon faces along the camera-to-beacon line to
        // within about 2.6 degrees, since acos(0.999) is about 2.56 degrees.
        Assert.True(Vector3.Dot((beacon.position - S.Camera.transform.position).normalized, beacon.forward) > 0.999f);
        Assert.Equal(Vector3.forward, S.Windsock.cloth.externalAcceleration);
        Assert.Equal(270, sock.localEulerAngles.y, 1);
        // At the start, altitude reads 3 and the wheels are not touching.
        Assert.Equal(3, altitude.Altitude, 1);
        Assert.False(wheels.HasContact);

        S.Cockpit.EnginePower = 0.1f;
        // At low power, the aircraft keeps aiming 5 units below a point 50 ahead until the wheels
        // touch, within 5 seconds.
        Assert.True(Player.WaitUntil(() => { Player.Aim(plane.position + plane.forward * 50 - Vector3.up * 5); return wheels.HasContact; }, 5));
        // Flying to a point 6 units up, far out, turns fog on within 60 seconds, and the fog takes
        // the underwater colour checked below.
        Assert.True(Player.FlyTo(new Vector3(1500, 6, -1500), () => RenderSettings.fog, 60));
        Assert.Equal(new Color(0.0f, 0.4f, 0.7f, 0.6f), RenderSettings.fogColor);
        Assert.False(wheels.HasContact);
        // Altitude equals the aircraft's height plus one, rounded to whole units.
        Assert.Equal(plane.position.y + 1, altitude.Altitude, 0);
        // The windsock's yaw is the aircraft's yaw plus 270, modulo 360. For a plane yaw of 90 and
        // a sock yaw of 0: 90 − 0 + 630 = 720, and 720 % 360 = 0. The +630 keeps the sum positive
        // for angles in 0 to 360.
        Assert.Equal(0, (plane.localEulerAngles.y - sock.localEulerAngles.y + 630) % 360, 0);
        // Climbing 100 units and moving 300 away switches the fog off within 10 seconds, and the
        // aircraft has not crashed.
        Assert.True(Player.FlyTo(plane.position + new Vector3(300, 100, 0), () => !RenderSettings.fog, 10));
        Assert.False(S.Plane.isCrashed);
    }

    [Fact]
    public void HudHelpersColourTheNitroSwitchSwapTheThrottleLookPopInTheCashAndBlinkIt()
    {
        Start();
        // The panel that moves is the cash text's parent, not the text itself.
        Transform cash = S.CashText.transform.parent;
        Player.Wait(0.2f);
        // Shortly after the start, the cash panel sits at y −60.
        Assert.Equal(-60, cash.localPosition.y, 1);
        // Two clicks cover both states: white when on, gray when off.
        for (int i = 0; i < 2; i++)
        {
            Host.Click(S.NitroSwitch.gameObject);
            Assert.Equal(S.NitroSwitch.isOn ? Color.white : Color.gray, S.NitroSwitch.GetComponent<Image>().color);
        }
        Image handle = S.Throttle.GetComponent<SliderImageChanger>().img;
        // The throttle is set to three values, and the handle's sprite name is read after each:
        // 0.9 gives End, 0.5 gives Mid and 0.1 gives Low.
        string[] looks = new[] { 0.9f, 0.5f, 0.1f }.Select(v => { S.Throttle.value = v; return handle.sprite.name; }).ToArray();
        Assert.Equal(new[] { "ThrottleEnd", "ThrottleMid", "ThrottleLow" }, looks);

        Host.Click(S.ShopButton.gameObject);
        Host.Click(S.NitroFive.gameObject);
        Player.Wait(0.1f);
        // A purchase makes the cash text change colour for a short time. After 3 seconds it is
        // white again and the panel has reached y 0.
        Assert.NotEqual(Color.white, S.CashText.color);
        Player.Wait(3);
        Assert.Equal(Color.white, S.CashText.color);
        Assert.Equal(0, cash.localPosition.y, 1);
    }

    [Fact]
    public void TheRadarSwitchHidesTheMarkersAndShowsThemAgainOnceTheHideHasFinished()
    {
        Start();
        // Switching the radar off shows the disabled image and hides every mission marker at once.
        Host.Click(S.RadarToggle.gameObject);
        Assert.Equal("RadarSwitchOff", SpriteOf(S.RadarToggle));
        Assert.True(S.RadarSwitch.DisabledImage.activeSelf);
        Assert.All(S.Missions.Values, x => Assert.False(x.gameObject.activeSelf));
        // After 1.1 seconds the hide has finished, so switching on shows the markers again.
        Player.Wait(1.1f);
        Host.Click(S.RadarToggle.gameObject);
        Assert.Equal("RadarSwitchOn", SpriteOf(S.RadarToggle));
        Assert.All(S.Missions.Values, x => Assert.True(x.gameObject.activeSelf));

        Player.Wait(1.5f);
        // Switching on again right after switching off, while the hide is still running, leaves
        // the toggle off. Only after 1.1 seconds does a click turn it on.
        Host.Click(S.RadarToggle.gameObject);
        Host.Click(S.RadarToggle.gameObject);
        Assert.False(S.RadarToggle.isOn);
        Player.Wait(1.1f);
        Host.Click(S.RadarToggle.gameObject);
        Assert.True(S.RadarToggle.isOn);
    }

    [Fact]
    public void MenuHelpersShowHideOpenLinksAndResetTheLevelKeepingWhatSurvivesALoad()
    {
        // The first tutorial checkpoint opens page 0 within a second, and clicking that page
        // closes it.
        Start(tutorialDone: false);
        Assert.True(Player.FlyThrough(S.TutorialMission.CheckPoints[0]));
        Assert.True(Player.WaitUntil(() => S.Pages[0].activeSelf, 1));
        Host.Click(S.Pages[0]);
        Assert.False(S.Pages[0].activeSelf);

        // A second Start in the same test begins a fresh scene with the tutorial done.
        Start();
        Host.Click(S.ShopButton.gameObject);
        Assert.True(S.Shop.gameObject.activeSelf);
        Host.Click(S.Shop.transform.FindChild("Close").gameObject);
        Assert.False(S.Shop.gameObject.activeSelf);
        Host.Click(S.HangarButton.gameObject);
        // The hangar opens within 2 seconds. The hide_to_hangar message closes it at once.
        Assert.True(Player.WaitUntil(() => S.HangarGroup.Objects[0].activeSelf, 2));
        MessageDispatcher.SendMessage("hide_to_hangar");
        Assert.False(S.HangarGroup.Objects[0].activeSelf);
        Player.Wait(1);

        Host.Click(S.PauseButton.gameObject);
        // In free roam the pause menu has no Quit button. After a mission is accepted, it does.
        Assert.False(S.Quit.gameObject.activeInHierarchy);
        Host.Click(S.MoreGames.gameObject);
        // The link button opens exactly one URL, the one set on its OpenLink.
        Assert.Equal(new[] { S.MoreGames.GetComponent<OpenLink>().URL }, Application.OpenedURLs);
        Host.Click(S.Resume.gameObject);
        Accept(MissionType.CheckPoint);
        Host.Click(S.PauseButton.gameObject);
        Assert.True(S.Quit.gameObject.activeInHierarchy);

        // The old scene is kept so it can be compared with the reloaded one.
        Scene old = S;
        Host.Click(S.Restart.gameObject);
        Player.Wait(0.5f);
        Assert.NotSame(old, Scene.Current);
        // The old aircraft is destroyed by the reload, while the old Analytics object survives it.
        Assert.True(old.Aircraft == null && old.Analytics != null);
        // The time scale is back at 1 even though the restart was clicked from the paused menu.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(PlayState.FreeRoam, GameHandler.State);
        // The accepted mission was never finished, and after the restart the cash shows 500.
        Assert.Equal("00000500", Scene.Current.CashText.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TimerStampsReadMinutesSecondsHundredthsAndCompareWithTheBestTime()
    {
        Start();
        // 125.25 s is 2 minutes, 5 seconds and 25 hundredths, so it reads "02:05:25".
        S.Timer.Time = 125.25f;
        Assert.Equal("02:05:25", S.Timer.GetTimeStamp());
        // 600.0625 s gives 6.25 hundredths, which shows as 06.
        S.Timer.Time = 600.0625f;
        Assert.Equal("10:00:06", S.Timer.GetTimeStamp());
        // A first time lower than the second is FASTER. "02.00.00" with dots still ties with
        // "02:00:00".
        Assert.Equal(TimeRecordStat.FASTER, S.Timer.CompareTime("01:59:99", "02:00:00"));
        Assert.Equal(TimeRecordStat.SLOWER, S.Timer.CompareTime("02:00:01", "02:00:00"));
        Assert.Equal(TimeRecordStat.TIED, S.Timer.CompareTime("02:00:00", "02.00.00"));

        // A countdown reaching zero with no display listening to OnZero.
        UnityEngine.Object.Destroy(S.Timer.GetComponent<TimerDisplayer>());
        Timer countdown = new GameObject("Countdown").AddComponent<Timer>();
        countdown.CountDown = true;
        countdown.Time = 0.05f;
        Player.Wait(0.2f);
        Assert.Equal("00:00:00", countdown.GetTimeStamp());
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Button and toggle state is checked through the name of the sprite on the same object's
    /// Image.
    /// </summary>
    static string SpriteOf(Component c)
    {
        return c.GetComponent<Image>().sprite.name;
    }
}
