// The start: builds the game's scene on a save folder and plays one short session as a player
// would, printing what the player sees change and every error logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
    static Dictionary<string, string> seen = new Dictionary<string, string>();
    static string cashShown;
    static int cashSteady;
    static float hintX;

    public static int Main(string[] args)
    {
        // With no argument the save goes to one fixed folder under the temp path, so repeated runs
        // share it and keep what earlier runs saved.
        string save = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "flightgame-save");
        // Only entries whose kind is not "Log" are echoed, so the output holds the problems and
        // not the game's chatter.
        Host.OnLog = (kind, text) =>
        {
            if (kind != "Log")
            {
                Say(kind + ": " + text);
            }
        };
        Console.WriteLine("Save folder: " + save);
        Scene s = SceneBuilder.Build(save);
        // Hooked before the first Wait, so the HUD as it first comes up is printed too.
        Player.OnFrame = Look;
        Player.Wait(1);

        bool ok = true;
        // Unity's equality makes a destroyed component equal null, so the tutorial is played only
        // while its component still exists after the first second.
        if (s.Tutorial != null)
        {
            ok = PlayTutorial(s);
        }
        else
        {
            Say("no tutorial (done on an earlier start)");
        }
        // The && skips the mission when the tutorial failed; ok then stays false.
        ok = ok && PlayCheckPointMission(s);
        Scene.Current.Cockpit.EnginePower = 0;
        Player.Level();
        // Throttle off and nose level, then three seconds so the cash counter can settle and print
        // before the totals.
        Player.Wait(3);

        Say("final cash " + GameHandler.Profile.Cash + ", errors logged: " + Host.Errors.Count);
        // Exit code 0 needs both parts played through and not one error logged.
        return ok && Host.Errors.Count == 0 ? 0 : 1;
    }

    static bool PlayTutorial(Scene s)
    {
        Say("the tutorial starts: flying its beacons");
        foreach (Checkpoint cp in s.TutorialMission.CheckPoints)
        {
            bool passed;
            if (cp.LocationType == CheckPointLocationType.Grounded)
            {
                Say("landing at " + cp.name);
                // Landing alone does not pass a grounded lesson; the beacon must also be hidden
                // within 10 seconds of stopping.
                passed = Player.Land(cp.transform.position) && Player.WaitUntil(() => !cp.gameObject.activeInHierarchy, 10);
            }
            else
            {
                passed = Player.FlyThrough(cp);
            }
            if (!passed)
            {
                Say("could not pass " + cp.name);
                return false;
            }
            // The first two pages are read and tapped away; Page3 stays up on the way to the airport.
            for (int i = 0; i < 2; i++)
            {
                if (s.Pages[i].activeSelf)
                {
                    Player.Wait(0.5f);
                    Host.Click(s.Pages[i]);
                }
            }
        }
        // Pages[3] is Page4, the last one, which holds the End button.
        if (!Player.WaitUntil(() => s.Pages[3].activeInHierarchy, 10))
        {
            Say("the tutorial's last page did not show");
            return false;
        }
        Player.Wait(1);
        Say("pressing End");
        Host.Click(s.TutorialEnd.gameObject);
        Player.Wait(1);
        return true;
    }

    static bool PlayCheckPointMission(Scene s)
    {
        Mission m = s.Missions[MissionType.CheckPoint];
        Say("flying to the checkpoint mission's marker");
        // The flight ends as soon as the invite shows, not on reaching the marker, so arrival is
        // judged by the game's trigger.
        if (!Player.FlyTo(m.transform.position, () => s.Invite.gameObject.activeSelf))
        {
            Say("no invite came");
            return false;
        }
        Say("pressing Accept");
        Host.Click(s.Invite.gameObject);
        // Both must hold: the Mission state, and time running again (timeScale above 0).
        if (!Player.WaitUntil(() => GameHandler.State == PlayState.Mission && Time.timeScale > 0, 15))
        {
            Say("the mission did not start");
            return false;
        }
        foreach (Checkpoint cp in m.CheckPoints)
        {
            if (!Player.FlyThrough(cp))
            {
                Say("could not pass " + cp.name);
                return false;
            }
        }
        if (!Player.WaitUntil(() => s.Stamp.gameObject.activeSelf && s.StampText.text == "Success", 5))
        {
            Say("no Success stamp");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Prints each HUD item that changed since the last frame.
    /// </summary>
    static void Look()
    {
        Scene s = Scene.Current;
        // The counter counts up to a new value: printed once it stands still.
        cashSteady = s.CashText.text == cashShown ? cashSteady + 1 : 0;
        cashShown = s.CashText.text;
        if (cashSteady == 5)
        {
            See("cash", cashShown);
        }
        See("nitro", s.NitroText.text);
        // A hint slides in from the left each time one is shown, the same text too.
        float x = s.InfoText.transform.localPosition.x;
        if (x < hintX - 1)
        {
            seen.Remove("hint");
        }
        hintX = x;
        See("hint", Regex.Replace(s.InfoText.text, "<[^>]*>", ""));
        // Counts the children of the Radar's first child, the "Rotator" object the scene builds
        // before anything else under the radar.
        See("radar blips", s.Radar.transform.GetChild(0).childCount.ToString());
        See("invite", !s.Invite.gameObject.activeSelf ? "hidden"
            : "reward " + s.InviteReward.text + (s.InviteTime.gameObject.activeSelf ? ", time " + s.InviteTime.text : ""));
        See("loading screen", Shown(s.Loading.View));
        See("stamp", !s.Stamp.gameObject.activeSelf ? "hidden"
            : s.StampText.text + (s.Stamp.RewardContainer.activeSelf ? " " + s.StampReward.text : ""));
        See("timer", Shown(s.TimerText.gameObject));
        See("action button", Shown(s.ActionButton.gameObject));
        See("hangar button", Shown(s.HangarButton.gameObject));
        string pages = "";
        for (int i = 0; i < s.Pages.Length; i++)
        {
            if (s.Pages[i] != null && s.Pages[i].activeInHierarchy)
            {
                // Pages are numbered from 1, so Pages[0] and Pages[2] up print "1, 3".
                pages += (pages == "" ? "" : ", ") + (i + 1);
            }
        }
        See("tutorial pages shown", pages == "" ? "none" : pages);
    }

    static string Shown(GameObject g)
    {
        return g.activeInHierarchy ? "shown" : "hidden";
    }

    /// <summary>
    /// Records now for what and prints it if it differs from the last value recorded.
    /// </summary>
    static void See(string what, string now)
    {
        string before;
        if (seen.TryGetValue(what, out before) && before == now)
        {
            return;
        }
        seen[what] = now;
        // A first sighting (before null) prints only a meaningful value, so a start-up "hidden" or
        // "0" stays quiet; any later change prints, including back to "hidden".
        if (before != null || (now != "hidden" && now != "none" && now != "" && now != "0"))
        {
            Say(what + ": " + now);
        }
    }

    static void Say(string line)
    {
        // Unscaled time, so the clock keeps moving while the game is paused with timeScale 0;
        // seven characters wide with two decimals.
        Console.WriteLine("{0,7:0.00}s  {1}", Time.unscaledTime, line);
    }
}
