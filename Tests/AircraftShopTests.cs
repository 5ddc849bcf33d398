/*
 * Scene-level tests: each fact starts a scene, sometimes on a new folder holding a saved profile,
 * drives it through Host clicks and key presses, direct stick events and Player waits, then checks
 * UI text and state, the live GAircraft's fields and what Data loads back. Small helpers set up
 * the start state, count dispatched messages, stop the aircraft on the runway and read gauges and
 * locks, so the facts share no state beyond what each one saves. Waits are sized to the fades,
 * cash counting and flight physics they wait on.
 */
using System;
using System.IO;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The nitro shop, packs and store, hangar, flight and controls, HUD, airports and aircraft state.
/// </summary>
public class AircraftShopTests : SceneTest
{
    /// <summary>
    /// Starts on a saved game holding this cash and nitro.
    /// </summary>
    Scene StartWith(int cash, int nitro = 15)
    {
        // Start is given this same folder, so the profile saved next is the one the scene starts
        // on.
        string folder = NewFolder();
        Data.SaveProgress(new PlayerProfile { Cash = cash, Nitro = nitro });
        return Start(folder: folder);
    }

    /// <summary>
    /// How many times the message has been sent from now on.
    /// </summary>
    static Func<int> Count(string message)
    {
        int n = 0;
        // The listener stays registered, and the returned delegate reads the captured counter, so
        // each call gives the running total since this point.
        MessageDispatcher.AddListener(message, m => n++);
        return () => n;
    }

    bool Locked(int pack)
    {
        // True when the pack button is interactable while its Banner child is inactive; the facts
        // expect it false for a bought pack.
        return S.Packs[pack].interactable && !S.Packs[pack].transform.FindChild("Banner").gameObject.activeSelf;
    }

    /// <summary>
    /// Rolls a little way down the runway and brakes to a stop.
    /// </summary>
    void Taxi()
    {
        S.Throttle.value = 1;
        // The hangar button must be hidden while the aircraft is rolling.
        Player.Wait(0.5f);
        Assert.False(S.HangarButton.gameObject.activeSelf);
        S.Throttle.value = 0;
        S.Cockpit.Brake = true;
        // Fails the test if braking does not bring the speed below 10 within 5 seconds.
        Assert.True(Player.WaitUntil(() => Player.Aircraft.speed < 10, 5));
        Player.Frame();
        S.Cockpit.Brake = false;
    }

    [Fact]
    public void ShopSellsNitroAtTwoHundredAUnitAndSavesIt()
    {
        // Filling from 5 to 20 units is 15 × 200 = 3000.
        StartWith(5000, 5);
        Host.Click(S.ShopButton.gameObject);
        Assert.Equal("3000", S.FillPrice.text);

        Host.Click(S.NitroFive.gameObject);
        // The wait lets the counting cash text reach its final value.
        Player.Wait(1.1f);
        Assert.Equal("10/20", S.NitroText.text);
        Assert.Equal(10, Player.Aircraft.inputThrottleNitroCount);
        // Five units cost 1000, so 5000 drops to 4000, and the fill price becomes 10 × 200 = 2000.
        Assert.Equal("00004000", S.CashText.text);
        Assert.Equal("2000", S.FillPrice.text);

        // Filling buys the last 10 units for 2000, leaving 2000 cash and nothing more to fill.
        Host.Click(S.NitroFill.gameObject);
        Assert.Equal("N/A", S.FillPrice.text);
        Assert.False(S.NitroFill.interactable);
        PlayerProfile saved = Data.LoadProgress();
        Assert.Equal(20, saved.Nitro);
        Assert.Equal(2000, saved.Cash);
    }

    [Fact]
    public void ShopNeverFillsPastTwenty()
    {
        StartWith(100000, 15);
        Host.Click(S.ShopButton.gameObject);
        // Ten units on top of 15 would pass 20, so nothing is bought.
        Host.Click(S.NitroTen.gameObject);
        Assert.Equal(15, GameHandler.Profile.Nitro);
        Host.Click(S.NitroFive.gameObject);
        // The first five reaches 20 for 1000; the second five and the fill are refused, so the
        // cash ends at 99000.
        Host.Click(S.NitroFive.gameObject);
        Host.Click(S.NitroFill.gameObject);
        PlayerProfile saved = Data.LoadProgress();
        Assert.Equal(20, saved.Nitro);
        Assert.Equal(99000, saved.Cash);
    }

    [Fact]
    public void TooLittleCashChargesNothingAndBlinksAndPlaysNoCashInShopAndHangar()
    {
        // A default start holds 500 cash and 15 nitro, below the 1000 that five units cost.
        Start();
        Host.Click(S.ShopButton.gameObject);
        Host.Click(S.NitroFive.gameObject);
        Player.Wait(0.1f);
        // The cash text is expected away from white 0.1 seconds after the refusal.
        Assert.NotEqual(Color.white, S.CashText.color);
        Assert.Equal(1, Played("NoCash"));

        Host.Click(S.HangarButton.gameObject);
        // The wait covers the hangar fade before its buttons are clicked.
        Player.Wait(0.6f);
        Host.Click(S.HangarButtons[1].gameObject);
        Host.Click(S.Purchase.gameObject);
        Assert.Equal(2, Played("NoCash"));
        Assert.False(S.Confirm.gameObject.activeSelf);
        // The refused aircraft stays locked, and no confirm button appears for it.
        Assert.False(Data.LoadObject<LockData>("CraftLocks").Data[1]);
        PlayerProfile saved = Data.LoadProgress();
        Assert.Equal(500, saved.Cash);
        Assert.Equal(15, saved.Nitro);
        Assert.Equal("00000500", S.CashText.text);
    }

    [Fact]
    public void PaidStorePurchasesGrantCashOrAPackThatStaysUnlockedAfterARestart()
    {
        Start();
        // Each paid purchase needs its own approval; the second approval below is for the pack.
        Unibill.Unibiller.ApproveNextPurchaseForTest();
        Host.Click(S.ShopButton.gameObject);
        Host.Click(S.CashPacks[0].gameObject);
        Player.Wait(1.1f);
        // The cash pack adds 50000 to the starting 500.
        Assert.Equal("00050500", S.CashText.text);
        Assert.Equal(50500, Data.LoadProgress().Cash);

        Unibill.Unibiller.ApproveNextPurchaseForTest();
        Host.Click(S.Packs[0].gameObject);
        Assert.False(Locked(0));
        Assert.True(Locked(1));

        // Both lock states must come back the same from saved data after the restart.
        Restart();
        Assert.False(Locked(0));
        Assert.True(Locked(1));
    }

    [Fact]
    public void UnpaidStorePurchasesGrantNothing()
    {
        Start();
        // Counts any pack-3 message, which must stay at zero when nothing is approved.
        Func<int> pack = Count("pack-3");
        Host.Click(S.ShopButton.gameObject);
        Host.Click(S.CashPacks[0].gameObject);
        Host.Click(S.Packs[0].gameObject);
        Player.Wait(1.1f);
        Assert.Equal(0, pack());
        Assert.True(Locked(0));
        Assert.Equal("00000500", S.CashText.text);
        Assert.Equal(500, Data.LoadProgress().Cash);
        Assert.False(Data.LoadObject<PackData>(Shop.PACK_DATA).Data[0]);
    }

    [Fact]
    public void AStoreLeftBehindByALevelReloadDoesNotGrantAgain()
    {
        Start();
        Host.Click(S.PauseButton.gameObject);
        Host.Click(S.Restart.gameObject);
        Player.Wait(0.5f);
        Unibill.Unibiller.ApproveNextPurchaseForTest();
        // Scene.Current is the reloaded scene's shop. A cash of 50500 shows a single grant of
        // 50000; a second grant, as from a store left behind by the reload, would give 100500.
        Host.Click(Scene.Current.ShopButton.gameObject);
        Host.Click(Scene.Current.CashPacks[0].gameObject);
        Assert.Equal(50500, Data.LoadProgress().Cash);
    }

    [Fact]
    public void HangarBuysAnAircraftAndConfirmSwapsTheLiveOneAtTheSpawnPoint()
    {
        // 6000 cash covers the 5000 aircraft and leaves 1000.
        StartWith(6000);
        GameObject old = S.Aircraft;
        Taxi();
        Host.Click(S.HangarButton.gameObject);
        Player.Wait(0.25f);
        // At 0.25 seconds the fader should be mid-fade, and the hangar shows only once the fade
        // completes, by about 0.55 seconds.
        Assert.InRange(S.Fader.GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
        Assert.False(S.Hangar.Owned.activeInHierarchy);
        Player.Wait(0.3f);
        Assert.True(S.Hangar.Owned.activeInHierarchy);

        Host.Click(S.HangarButtons[1].gameObject);
        Assert.Equal("00005000", S.Price.text);
        Assert.True(S.Hangar.VehicleShowModels[1].activeSelf);
        Assert.False(S.Hangar.VehicleShowModels[0].activeSelf);
        Assert.True(S.HangarButtons[1].transform.FindChild("Lock").gameObject.activeSelf);
        Assert.False(S.Confirm.gameObject.activeSelf);
        Host.Click(S.Purchase.gameObject);
        Assert.False(S.HangarButtons[1].transform.FindChild("Lock").gameObject.activeSelf);
        Assert.True(Data.LoadObject<LockData>("CraftLocks").Data[1]);
        Assert.Equal(1000, Data.LoadProgress().Cash);
        Assert.Equal(1, Played("Purchase"));

        Host.Click(S.Confirm.gameObject);
        // The wait covers the swap and the fade back in, after which the fader alpha is 0.
        Player.Wait(2.5f);
        GAircraft plane = Player.Aircraft;
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see.
        Assert.True(old == null);
        Assert.Equal("Stunt(Clone)", plane.name);
        Assert.False(S.Hangar.Owned.activeInHierarchy);
        Assert.Equal(0, S.Fader.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(S.Airports[0].transform.FindChild("SpawnPoint").position, plane.transform.position);
        // The 15 units of nitro carry over to the new aircraft, and the speed dial and horizon are
        // rebound to it.
        Assert.Equal(15, plane.inputThrottleNitroCount);
        Assert.Same(plane, S.SpeedDial.Aircraft);
        Assert.Same(plane.gameObject, S.Horizon.Aircraft);
        S.Throttle.value = 1;
        Player.Wait(1);
        Assert.True(plane.speed > 10);
        // The radar range and camera must follow the new aircraft, not the destroyed one.
        Assert.True(Vector3.Distance(plane.transform.position, S.RadarRange.transform.position) < 2);
        Assert.Equal(plane.transform.position, S.Camera.transform.position);
    }

    [Fact]
    public void LocksOfAnOlderSaveLoadAndGrowForAddedAircraft()
    {
        string folder = NewFolder();
        // The older save holds locks for only two aircraft; index 1 must load as owned and index 2
        // as locked.
        Data.SaveObject(new LockData { Data = new[] { true, true } }, "CraftLocks");
        Start(folder: folder);
        Assert.False(S.HangarButtons[1].transform.FindChild("Lock").gameObject.activeSelf);
        Assert.True(S.HangarButtons[2].transform.FindChild("Lock").gameObject.activeSelf);
        Host.Click(S.HangarButton.gameObject);
        Player.Wait(0.6f);
        Host.Click(S.HangarButtons[1].gameObject);
        // An owned aircraft goes straight to Confirm, and no error may be logged.
        Assert.True(S.Confirm.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ThrottleBrakeAndStickFlyTheAircraft()
    {
        Start();
        GAircraft plane = Player.Aircraft;
        S.Throttle.value = 1;
        Player.Wait(1);
        // From rest with one drive of ratio 2000 at full throttle, dv/dt = 60 − 0.5v, so after 1
        // second v = 120(1 − e^−0.5), about 47.
        Assert.InRange(plane.speed, 40, 60);
        // The dial is expected to turn about 2.7° per unit of speed, giving 360 − 2.7 × speed.
        Assert.InRange(S.SpeedDial.transform.localEulerAngles.z, 360 - 2.72f * plane.speed - 1, 360 - 2.68f * plane.speed + 1);
        S.Throttle.value = 0;
        S.Cockpit.Brake = true;
        Assert.True(Player.WaitUntil(() => plane.speed == 0, 5));

        PointerEventData e = new PointerEventData { position = new Vector2(200, 200) };
        S.Stick.OnPointerDown(e);
        e.position = new Vector2(250, 0);
        // With a radius of 100, the drag (50, −200) gives delta (0.5, −2), clamped to (0.5, −1),
        // which maps to ailerons 0.75 and elevator 1.
        S.Stick.OnDrag(e);
        Player.Frame();
        Assert.Equal(0.75f, plane.inputAilerons_output, 3);
        Assert.Equal(1, plane.inputElevator_output, 3);
        // Release zeroes delta, so both controls return to the neutral 0.5.
        S.Stick.OnPointerUp(e);
        Player.Frame();
        Assert.Equal(0.5f, plane.inputAilerons_output, 3);
        Assert.Equal(0.5f, plane.inputElevator_output, 3);

        // The stick and the aircraft state started while no aircraft is out wait for vehicle_set.
        plane.gameObject.SetActive(false);
        GameObject late = new GameObject("Late");
        late.AddComponent<PlaneState>();
        ATKTouchInputTranslator stick = late.AddComponent<ATKTouchInputTranslator>();
        stick.ControlStick = S.Stick;
        // This frame runs the new components while no aircraft is active.
        Player.Frame();
        plane.gameObject.SetActive(true);
        MessageDispatcher.SendMessage("vehicle_set");
        Player.Frame();
        Assert.Same(plane, stick.Airplane);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TiltAfterCalibrationMovesEachAxisThroughItsOwnCurve()
    {
        Start();
        GAircraft plane = Player.Aircraft;
        S.TiltControls.YOutput = AnimationCurve.Linear(0, 0.25f, 1, 0.75f);
        // The first tilt frame is taken as calibration, so this reading maps to neutral.
        Input.acceleration = new Vector3(0.1f, -0.5f, -0.8f);
        S.TouchControls.enabled = false;
        S.TiltControls.enabled = true;
        Player.Frame();
        Assert.Equal(0.5f, plane.inputAilerons_output, 3);
        Assert.Equal(0.5f, plane.inputElevator_output, 3);

        // X rises by 0.5 and moves the ailerons to 0.75. Elevator 0.375 lies on the YOutput line
        // from 0.25 to 0.75, below neutral.
        Input.acceleration = new Vector3(0.6f, -0.3f, -0.8f);
        Player.Frame();
        Assert.Equal(0.75f, plane.inputAilerons_output, 3);
        Assert.Equal(0.375f, plane.inputElevator_output, 3);
    }

    [Fact]
    public void NitroBurnsTheCountDropsTheGaugeAndSavedProfileAndSpeedsUp()
    {
        StartWith(500, 5);
        GAircraft plane = Player.Aircraft;
        S.Throttle.value = 1;
        // After 10 seconds the speed is near the cruise of 60 / 0.5 = 120.
        Player.Wait(10);
        float cruise = plane.speed;
        Assert.Equal(5, Lit());
        Host.Click(S.NitroSwitch.gameObject);
        // With the nitro multiplier at 2, one unit burns each second, so two are gone after 2.5
        // seconds, and the target speed doubles to 240.
        Player.Wait(2.5f);
        Assert.Equal(3, plane.inputThrottleNitroCount);
        Assert.Equal(3, Lit());
        Assert.Equal("3/20", S.NitroText.text);
        Assert.Equal(3, Data.LoadProgress().Nitro);
        Assert.True(plane.speed > cruise + 20);
        Player.Wait(4);
        // The remaining three units burn within the next 4 seconds, and the save must follow the
        // count down to 0.
        Assert.Equal(0, plane.inputThrottleNitroCount);
        Assert.Equal(0, Data.LoadProgress().Nitro);
        Assert.Equal(0, Lit());
        Player.Wait(4);
        // Without nitro the speed decays back toward the 120 cruise.
        Assert.True(plane.speed < cruise + 20);
    }

    int Lit()
    {
        // Counts the first five gauge children whose colour is not gray.
        return Enumerable.Range(0, 5).Count(i => S.NitroGauge.transform.GetChild(i).GetComponent<Image>().color != Color.gray);
    }

    /// <summary>
    /// Holds the touch stick dragged by (x, y) for the given seconds, then lets go.
    /// </summary>
    void Drag(float x, float y, float seconds)
    {
        PointerEventData e = new PointerEventData { position = new Vector2(200, 200) };
        S.Stick.OnPointerDown(e);
        // The drag is taken relative to the press point, so (x, y) over the stick's radius gives
        // the delta.
        e.position += new Vector2(x, y);
        S.Stick.OnDrag(e);
        Player.Wait(seconds);
        S.Stick.OnPointerUp(e);
    }

    [Fact]
    public void HudShowsSpeedAltitudeRollAndCountsTheCash()
    {
        StartWith(5000);
        GAircraft plane = Player.Aircraft;
        S.Throttle.value = 1;
        Player.Wait(2);
        // A drag of −100 pitches the nose up; under the rate of 45°/s and the stick mapping seen
        // above, 0.5 seconds gives about 22.5°.
        Drag(0, -100, 0.5f);
        Player.Wait(3);
        // A drag of 50 rolls at about −45°/s for 0.5 seconds, giving roughly −22.5°, read as about
        // 337.5, within 300 to 340.
        Drag(50, 0, 0.5f);
        Transform t = plane.transform;
        Assert.InRange(t.position.y, 50, 300);
        // The altitude bar fills as (y + 1) / 500; the horizon must match the aircraft's roll.
        Assert.Equal((t.position.y + 1) / 500, S.AltitudeBar.GetComponent<Image>().fillAmount, 3);
        Assert.InRange(S.SpeedDial.transform.localEulerAngles.z, 360 - 2.71f * plane.speed, 360 - 2.69f * plane.speed);
        Assert.InRange(t.localEulerAngles.z, 300, 340);
        Assert.Equal(t.localEulerAngles.z, S.Horizon.transform.localEulerAngles.z, 3);

        Host.Click(S.ShopButton.gameObject);
        Host.Click(S.NitroFive.gameObject);
        Player.Wait(0.5f);
        // Halfway through counting, the cash shows a value strictly between 5000 and 4000; after
        // 1.1 seconds it is final.
        Assert.InRange(int.Parse(S.CashText.text), 4001, 4999);
        Player.Wait(0.6f);
        Assert.Equal("00004000", S.CashText.text);
    }

    [Fact]
    public void EnteringAnAirportSetsTheRespawnAndTabRespawnsACrashedOrMovingAircraftThereStopped()
    {
        Start();
        Func<int> crashes = Count("aircraft_crash");
        GAircraft plane = Player.Aircraft;
        Vector3 spawn = S.Airports[1].transform.FindChild("SpawnPoint").position;
        Assert.True(Player.FlyTo(new Vector3(3000, 100, 0), () => GameHandler.CurrentAirport == S.Airports[1]));
        // The dive below ground must end in a crash, and exactly one aircraft_crash message is
        // expected.
        Assert.True(Player.FlyTo(new Vector3(3500, -50, 0), () => plane.isCrashed));
        Player.Wait(1);
        Assert.Equal(1, crashes());
        Assert.NotNull(plane.transform.FindChild("CrashParticles"));

        // Two frames after Tab, the crashed aircraft sits uncrashed at airport 1's spawn point
        // with its particles removed.
        Host.PressKey(KeyCode.Tab);
        Player.Frame();
        Player.Frame();
        Assert.Equal(spawn, plane.transform.position);
        Assert.False(plane.isCrashed);
        Assert.Null(plane.transform.FindChild("CrashParticles"));

        Player.Wait(1);
        Assert.True(plane.speed > 20);
        // A second Tab while moving also stops the aircraft there, and sends no further crash
        // message.
        Host.PressKey(KeyCode.Tab);
        Player.Frame();
        Player.Frame();
        Assert.Equal(spawn, plane.transform.position);
        Assert.Equal(0, plane.speed);
        Assert.Equal(1, crashes());
    }

    [Fact]
    public void OnlyASlowAircraftInPortShowsTheHangarButtonAndAnnouncesTheLanding()
    {
        Start();
        Func<int> landings = Count("aircraft_grounded");
        Assert.True(S.HangarButton.gameObject.activeSelf);
        // Taxiing and stopping in port sends exactly one aircraft_grounded and shows the hangar
        // button again.
        Taxi();
        Assert.Equal(1, landings());
        Assert.True(S.HangarButton.gameObject.activeSelf);

        // This landing sends no second aircraft_grounded and leaves the button hidden.
        Assert.True(Player.Land(new Vector3(0, 0, 1200)));
        Player.Wait(0.5f);
        Assert.Equal(1, landings());
        Assert.False(S.HangarButton.gameObject.activeSelf);
    }

    [Fact]
    public void LeavingTheAllowedAreaTurnsTheAircraftBack()
    {
        Start();
        GAircraft plane = Player.Aircraft;
        Assert.True(Player.FlyTo(new Vector3(6000, 300, -1000), () => plane.transform.position.x > 4980));
        Player.Wait(1);
        // One second after passing x 4980, the aircraft must head back toward −x at over 100,
        // uncrashed, and recross 4990 within 3 seconds.
        Assert.True(plane.transform.forward.x < -0.9f);
        Assert.False(plane.isCrashed);
        Assert.True(plane.speed > 100);
        Assert.True(Player.WaitUntil(() => plane.transform.position.x < 4990, 3));
    }
}
