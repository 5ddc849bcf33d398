/*
 * Tests every mission type from marker to payout, plus crashes, quitting and the tutorial, through
 * the scene harness. A mission is accepted through the base class's Accept and then flown with
 * Pass or Drop. Success waits for the result stamp and checks the reward in both the stamp and the
 * save file. Clean checks that a failed or quit mission leaves no checkpoint active or altered.
 * xUnit disposes the class after each test, so Dispose adds a no-errors check to every one of
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : SceneTest, IDisposable
{
    public void Dispose()
    {
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissionsGetAMapPinAndARadarBlipThatTurnsZoomsAndGoesOutOfRange()
    {
        Start();
        Player.Wait(1);
        // Pins and missions are matched as sets of positions, both sorted by x + z so the order
        // does not matter.
        Assert.Equal(S.Missions.Values.Select(m => m.transform.position).OrderBy(p => p.x + p.z),
            Children(S.Pins.transform).Select(p => p.position).OrderBy(p => p.x + p.z));
        foreach (Mission m in S.Missions.Values)
        {
            // Exactly one blip sits at each mission's position. Its colour and icon sprite are
            // chosen by using the mission type as an index.
            Blip b = Blips().Single(x => x.WorldPosition == m.transform.position);
            Assert.Equal(S.PrefabManager.IconColors[(int)m.Type], b.GetComponent<Image>().color);
            Assert.Same(S.PrefabManager.Sprites[(int)m.Type], b.transform.FindChild("Icon").GetComponent<Image>().sprite);
        }
        // Aiming one unit along +x turns the radar's rotating child to 90 degrees on z.
        Player.Aim(Player.Aircraft.transform.position + Vector3.right);
        Player.Frame();
        Assert.Equal(90, S.Radar.transform.GetChild(0).localEulerAngles.z, 1);
        // The zoom cycles x1 → x2 → x3 → x4 → x1. Starting from x1, five clicks end on x2.
        foreach (string zoom in new[] { "x2", "x3", "x4", "x1", "x2" })
        {
            Host.Click(S.RadarZoom.gameObject);
            Assert.Equal(zoom, S.ZoomText.text);
        }
        Player.Wait(0.6f);
        // At x2, the radar ratio settles at 30 within 0.6 seconds.
        Assert.Equal(30, S.Radar.Ratio, 1);

        // From (0, 100, −1000), the time-attack blip is out of range while the delivery blip is
        // still shown.
        Player.FlyTo(new Vector3(0, 100, -1000));
        Player.Wait(1.2f);
        Assert.DoesNotContain(Blips(), b => b.WorldPosition == S.Missions[MissionType.TimeAttack].transform.position);
        Assert.Contains(Blips(), b => b.WorldPosition == S.Missions[MissionType.Deliver].transform.position);
    }

    [Fact]
    public void FlyingIntoAMarkerInvitesAndAcceptStartsTheMissionBehindTheLoadingScreen()
    {
        Start();
        Mission m = S.Missions[MissionType.TimeAttack];
        // The checkpoint mission's invite shows a 500 reward and no time.
        Assert.True(Player.FlyTo(S.Missions[MissionType.CheckPoint].transform.position, () => Shown(S.Invite)));
        Assert.Equal("500", S.InviteReward.text);
        Assert.False(Shown(S.InviteTime));
        // Heading for the time-attack marker first hides the old invite, then shows the new one
        // with a 1500 reward and 60 seconds.
        Assert.True(Player.FlyTo(m.transform.position, () => !Shown(S.Invite)));
        Assert.True(Player.FlyTo(m.transform.position, () => Shown(S.Invite)));
        Assert.Equal("1500", S.InviteReward.text);
        Assert.Equal("60", S.InviteTime.text);
        Assert.True(Shown(S.InviteTime));
        Assert.Same(S.PrefabManager.Sprites[(int)m.Type], S.Invite.Icon.sprite);
        Assert.Equal(S.PrefabManager.IconColors[(int)m.Type], S.Invite.BG.color);

        // Accepting freezes time, shows the loading view and holds the aircraft still. Within 2
        // seconds the mission starts at normal speed.
        Host.Click(S.Invite.gameObject);
        Vector3 at = Player.Aircraft.transform.position;
        Player.Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown(S.Loading.View));
        Assert.Equal(at, Player.Aircraft.transform.position);
        Assert.True(Player.WaitUntil(() => GameHandler.State == PlayState.Mission, 2));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown(S.Loading.View));
        // During a mission all markers are hidden and the radar toggle is locked. Only the first
        // beacon is live, and the second checkpoint is inactive.
        Assert.All(S.Missions.Values, x => Assert.False(x.gameObject.activeSelf));
        Assert.False(S.RadarToggle.interactable);
        Assert.Contains("Mission started.", S.InfoText.text);
        Assert.True(m.CheckPoints[0].Beacon.activeInHierarchy);
        Assert.False(m.CheckPoints[1].gameObject.activeSelf);
    }

    [Fact]
    public void CheckpointMissionPaysAndSavesTheRewardAfterTheLastBeacon()
    {
        Start();
        // Passing every checkpoint pays +500 and brings the saved cash to 1000. The markers and
        // the radar toggle come back afterwards.
        Pass(Accept(MissionType.CheckPoint));
        Success("+500", 1000);
        Assert.All(S.Missions.Values, x => Assert.True(x.gameObject.activeSelf));
        Assert.True(S.RadarToggle.interactable);
    }

    [Fact]
    public void RingMissionPutsRingsAboveTheCheckpointsAndCountsEachRingOnceInAnyOrder()
    {
        Start();
        Mission m = Accept(MissionType.Ring);
        // Three rings are spawned. Each matches its checkpoint's x and z but sits at a different
        // height, between 0 and 2500.
        List<GameObject> rings = Live("Ring(Clone)");
        Assert.Equal(3, rings.Count);
        for (int i = 0; i < 3; i++)
        {
            Vector3 r = rings[i].transform.position, c = m.CheckPoints[i].transform.position;
            Assert.Equal(new Vector2(c.x, c.z), new Vector2(r.x, r.z));
            Assert.InRange(r.y, 0, 2500);
            Assert.NotEqual(c.y, r.y);
        }
        Vector3 p = rings[2].transform.position;
        // The third ring is flown first, until it is destroyed.
        Assert.True(Player.FlyTo(p, () => !rings[2]));
        // Passing the same spot twice more adds nothing: after a second the mission is still
        // running and no stamp has shown.
        for (int i = 0; i < 2; i++)
        {
            Player.FlyTo(p + new Vector3(0, 0, 300));
            Player.FlyTo(p);
        }
        Player.Wait(1);
        Assert.Equal(PlayState.Mission, GameHandler.State);
        Assert.False(Shown(S.Stamp));
        // The other two rings finish the mission, paying +750 and bringing the saved cash to 1250.
        Assert.True(Player.FlyTo(rings[0].transform.position, () => !rings[0]));
        Assert.True(Player.FlyTo(rings[1].transform.position, () => !rings[1]));
        Success("+750", 1250);
    }

    [Fact]
    public void DeliveryLandingBelowSpeed13FadesRespawnsAtTheAirportAndMovesOn()
    {
        Start();
        Mission m = Accept(MissionType.Deliver);
        Checkpoint cp = m.CheckPoints[1];
        Assert.True(Player.FlyThrough(m.CheckPoints[0]));
        Assert.True(cp.Beacon.activeInHierarchy);
        // Flying 20 units above the landing checkpoint, without touching down, leaves it active.
        Player.FlyTo(cp.transform.position + new Vector3(0, 20, 0));
        Player.FlyTo(cp.transform.position + new Vector3(0, 20, 400));
        Assert.True(cp.gameObject.activeSelf);

        CanvasGroup fader = S.Fader.GetComponent<CanvasGroup>();
        // Landing closes the checkpoint and pays +1000. The fader reaches full within 2 seconds.
        // One frame later the aircraft is at the second airport's spawn point, and the fader
        // clears within 3 seconds.
        Assert.True(Player.Land(cp.transform.position));
        Assert.False(cp.gameObject.activeSelf);
        Success("+1000", 1500);
        Assert.True(Player.WaitUntil(() => fader.alpha == 1, 2));
        Player.Frame();
        Transform spawn = S.Airports[1].transform.FindChild("SpawnPoint");
        Assert.Equal(spawn.position, Player.Aircraft.transform.position);
        Assert.True(Player.WaitUntil(() => fader.alpha == 0, 3));
    }

    [Fact]
    public void DropMissionDropsACrateAtTheAircraftWithTheActionButtonInEachDropZone()
    {
        Start();
        Mission m = Accept(MissionType.Drop);
        // The third checkpoint of this mission is a drop zone.
        Assert.Equal(CheckPointType.DropZone, m.CheckPoints[2].Type);
        Drop(m);
        Success("+1000", 1500);
        // Once the mission succeeds, the action button is hidden.
        Assert.False(Shown(S.ActionButton));
    }

    [Fact]
    public void TimedMissionFailsRedAtZeroAndTakenAgainAtOnceCountsDownAndStopsOnFinish()
    {
        Start();
        Color white = S.TimerText.color;
        Mission m = S.Missions[MissionType.TimeAttack];
        Player.FlyTo(m.transform.position - new Vector3(0, 0, 300));
        Player.FlyTo(m.transform.position, null, 120, 0.05f);
        // With the brake on and no checkpoint flown, the test waits up to 60 seconds for the
        // countdown to end the mission.
        S.Cockpit.Brake = true;
        Take(white);
        Assert.True(Player.WaitUntil(() => GameHandler.State == PlayState.FreeRoam, 60));
        // A failed timed mission leaves the timer at zero, in red, with a Failed stamp.
        Assert.Equal("00:00:00", S.TimerText.text);
        Assert.Equal(Color.red, S.TimerText.color);
        Assert.Equal("Failed", S.StampText.text);

        // The invite is shown again within a second, so the mission can be taken again straight
        // away.
        Assert.True(Player.WaitUntil(() => Shown(S.Invite), 1));
        Take(white);
        Pass(m);
        // On success the timer stays visible and frozen for a second. It hides within 3 seconds.
        Assert.True(Shown(S.TimerText));
        Success("+1500", 2000);
        string stopped = S.TimerText.text;
        Player.Wait(1);
        Assert.Equal(stopped, S.TimerText.text);
        Assert.True(Player.WaitUntil(() => !Shown(S.TimerText), 3));
    }

    [Fact]
    public void CrashInADropMissionFailsItLeavesNothingBehindAndItPlaysNormallyWhenTakenAgain()
    {
        Start();
        Mission m = Accept(MissionType.Drop);
        Checkpoint cp = m.CheckPoints[0];
        // The flight goes to the first checkpoint until either the action button shows or the
        // checkpoint closes.
        Assert.True(Player.FlyTo(cp.transform.position, () => Shown(S.ActionButton) || !cp.gameObject.activeSelf));
        Vector3 p = Player.Aircraft.transform.position;
        // Diving to y −10 crashes the aircraft.
        Assert.True(Player.FlyTo(new Vector3(p.x, -10, p.z + 100), () => Player.Aircraft.isCrashed));
        Player.Frame();
        Assert.Equal("Crashed!", S.StampText.text);
        Assert.Equal(PlayState.FreeRoam, GameHandler.State);
        Assert.False(Shown(S.ActionButton));
        Player.Wait(1.1f);
        // The crash leaves no action-button component, no active checkpoint and no blip at any
        // checkpoint position.
        Clean(m, typeof(ShowActionButton));
        Assert.DoesNotContain(Blips(), b => m.CheckPoints.Any(c => c.transform.position == b.WorldPosition));

        // Within 0.1 seconds of pressing Tab, the aircraft is no longer crashed.
        Host.PressKey(KeyCode.Tab);
        Player.Wait(0.1f);
        Assert.False(Player.Aircraft.isCrashed);
        // Taking the drop mission again reuses the same mission and plays it through normally.
        Accept(MissionType.Drop);
        Drop(m);
        Success("+1000", 1500);
    }

    [Fact]
    public void QuitFromThePauseMenuEndsADeliveryAndLeavesNoTriggerOrLandingCheckBehind()
    {
        Start();
        Mission m = Accept(MissionType.Deliver);
        Host.Click(S.PauseButton.gameObject);
        Assert.Equal(0, Time.timeScale);
        // Quitting while paused ends the mission, sets the time scale back to 1 and leaves no
        // landing check on any checkpoint.
        Host.Click(S.Quit.gameObject);
        Player.Frame();
        Assert.Equal(PlayState.FreeRoam, GameHandler.State);
        Assert.Equal(1, Time.timeScale);
        Clean(m, typeof(GroundedCheckPointChecker));
        Assert.All(S.Missions.Values, x => Assert.True(x.gameObject.activeSelf));
    }

    [Fact]
    public void TutorialHidesTheUiAdvancesTheGroundedLessonOnlyAfterALandingAndIsRememberedAfterEnd()
    {
        // A new temporary save folder gives this test its own save. The second Start with the same
        // folder reads the tutorial-done state written here.
        string save = Path.Combine(Path.GetTempPath(), "flight-tests", Guid.NewGuid().ToString("N"), "save");
        Start(false, save);
        GameObject[] ui = S.Tutorial.HideShow;
        Assert.All(ui, g => Assert.False(g.activeSelf));
        Assert.False(S.HangarChecker.enabled);
        Assert.Equal(PlayState.Tutorial, GameHandler.State);
        Checkpoint[] lessons = S.TutorialMission.CheckPoints;
        // The first four lessons show page 0 and then page 1, because Math.Min caps the index at
        // 1. After the fourth, page 2 is also shown.
        for (int i = 0; i < 4; i++)
        {
            Assert.True(Player.FlyThrough(lessons[i]));
            Assert.True(S.Pages[Math.Min(i, 1)].activeSelf);
        }
        Assert.True(S.Pages[2].activeSelf);
        // Flying over lesson 4 does not advance it. Only the landing does, opening page 3 within 3
        // seconds.
        Player.FlyTo(new Vector3(0, 30, 0));
        Player.FlyTo(new Vector3(0, 30, -400));
        Assert.True(lessons[4].gameObject.activeSelf);
        Assert.True(Player.Land(lessons[4].transform.position));
        Assert.True(Player.WaitUntil(() => S.Pages[3].activeSelf, 3));
        Assert.False(lessons[4].gameObject.activeSelf || S.Pages[2].activeSelf);

        // The end button brings back the hidden UI and the hangar checker.
        Host.Click(S.TutorialEnd.gameObject);
        Player.Frame();
        Assert.All(ui, g => Assert.True(g.activeSelf));
        Assert.True(S.HangarChecker.enabled);
        // The save marks the tutorial as done, so even with tutorialDone false the tutorial object
        // is gone and play starts in free roam.
        Start(false, save);
        Assert.True(!S.Tutorial);
        Assert.Equal(PlayState.FreeRoam, GameHandler.State);
        Assert.True(S.PauseButton.gameObject.activeSelf);
    }

    [Fact]
    public void ACrashInTheTutorialRestartsTheLessonWithAFreshAircraft()
    {
        Start(false);
        Checkpoint[] lessons = S.TutorialMission.CheckPoints;
        Assert.True(Player.FlyThrough(lessons[0]));
        GAircraft old = Player.Aircraft;
        // A crash during the second lesson replaces the aircraft within 3 seconds. The new one is
        // at the first airport's spawn point, and the old one is deactivated.
        Assert.True(Player.FlyTo(new Vector3(0, -10, 1200), () => old.isCrashed));
        Assert.True(Player.WaitUntil(() => Player.Aircraft != old, 3));
        Assert.Equal(S.Airports[0].transform.FindChild("SpawnPoint").position, Player.Aircraft.transform.position);
        Assert.False(old.gameObject.activeSelf);
        Player.Wait(0.5f);
        Assert.Equal(PlayState.Tutorial, GameHandler.State);
        // Lesson progress goes back to the first lesson. Passing it again opens the second.
        Assert.True(lessons[0].gameObject.activeSelf);
        Assert.False(lessons[1].gameObject.activeSelf);
        Assert.True(Player.FlyThrough(lessons[0]));
        Assert.True(lessons[1].gameObject.activeSelf);
    }

    /// <summary>
    /// Each beacon must already be live before it is flown through, which checks that checkpoints
    /// open one at a time in order.
    /// </summary>
    void Pass(Mission m)
    {
        for (int i = 0; i < m.CheckPoints.Length; i++)
        {
            Assert.True(m.CheckPoints[i].Beacon.activeInHierarchy);
            Assert.True(Player.FlyThrough(m.CheckPoints[i]));
        }
    }

    /// <summary>
    /// Ordinary checkpoints are flown through. At a drop zone the flight waits for the action
    /// button, and a click closes the zone and drops a crate.
    /// </summary>
    void Drop(Mission m)
    {
        for (int i = 0; i < m.CheckPoints.Length; i++)
        {
            Checkpoint cp = m.CheckPoints[i];
            Assert.True(cp.Beacon.activeInHierarchy);
            if (cp.Type != CheckPointType.DropZone)
            {
                Assert.True(Player.FlyThrough(cp));
                continue;
            }
            Assert.True(Player.FlyTo(cp.transform.position, () => Shown(S.ActionButton)));
            Player.Frame();
            Assert.True(cp.gameObject.activeSelf);
            Vector3 at = Player.Aircraft.transform.position;
            Host.Click(S.ActionButton.gameObject);
            Assert.False(cp.gameObject.activeSelf);
            // The last crate in the live list must sit exactly where the aircraft was at the
            // moment of the click.
            Assert.Equal(at, Live("Crate(Clone)").Last().transform.position);
        }
    }

    /// <summary>
    /// Accepts the timed mission whose invite shows; its countdown runs from 60 in the usual colour.
    /// </summary>
    void Take(Color white)
    {
        Host.Click(S.Invite.gameObject);
        // The wait ends only when the mission state and normal time have both been reached, which
        // is after the loading screen.
        Assert.True(Player.WaitUntil(() => GameHandler.State == PlayState.Mission && Time.timeScale == 1, 5));
        Player.Wait(0.5f);
        Assert.True(Shown(S.TimerText));
        // Half a second after the start, the 60-second countdown reads 00:59.
        Assert.StartsWith("00:59:", S.TimerText.text);
        Assert.Equal(white, S.TimerText.color);
    }

    void Success(string reward, int cash)
    {
        // This waits up to 5 seconds for a Success stamp, then checks the reward text, the return
        // to free roam and the saved cash.
        Assert.True(Player.WaitUntil(() => Shown(S.Stamp) && S.StampText.text == "Success", 5));
        Assert.Equal(reward, S.StampReward.text);
        Assert.Equal(PlayState.FreeRoam, GameHandler.State);
        Assert.Equal(cash, Data.LoadProgress().Cash);
    }

    /// <summary>
    /// No checkpoint of m is shown or keeps a trigger, a drop zone or the given added component.
    /// </summary>
    static void Clean(Mission m, Type added)
    {
        Assert.All(m.CheckPoints, c =>
        {
            Assert.False(c.gameObject.activeSelf || c.Beacon.activeSelf);
            Assert.Null(c.GetComponent<PassTroughTrigger>());
            Assert.Null(c.GetComponent(added));
            // A former drop zone must be set back to an ordinary checkpoint.
            Assert.Equal(CheckPointType.CheckPoint, c.Type);
        });
    }

    static bool Shown(UnityEngine.Object c)
    {
        // A GameObject or Component is accepted; any other Object fails the cast.
        // activeInHierarchy counts an object under an inactive parent as hidden.
        return (c as GameObject ?? ((Component)c).gameObject).activeInHierarchy;
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(t.GetChild);
    }

    IEnumerable<Blip> Blips()
    {
        // Blips are the children of the radar's first child. ToList takes a snapshot, so later
        // changes to the radar do not alter the result.
        return Children(S.Radar.transform.GetChild(0)).Select(t => t.GetComponent<Blip>()).ToList();
    }

    /// <summary>
    /// The live objects of that name in the scene, as the player sees them.
    /// </summary>
    static List<GameObject> Live(string name)
    {
        // The private static objects list of Host is read through reflection and filtered by exact
        // name.
        FieldInfo f = typeof(Host).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static);
        return ((List<GameObject>)f.GetValue(null)).Where(g => g.name == name).ToList();
    }
}
