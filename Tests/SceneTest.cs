using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine and save folder, the example's scene, and the first frames run.
/// </summary>
public abstract class SceneTest
{
    protected Scene S;

    protected Scene Start(bool tutorialDone = true, string folder = null)
    {
        Host.Reset();
        Host.OnLog = (kind, text) => { };
        folder = folder ?? Path.Combine(Path.GetTempPath(), "flight-tests", Guid.NewGuid().ToString("N"), "save");
        Application.persistentDataPath = folder;
        if (tutorialDone)
        {
            PlayerPrefs.SetInt("Tutorial", 1);
        }
        S = SceneBuilder.Build(folder);
        Player.Wait(0.5f);
        return S;
    }

    /// <summary>
    /// Flies into a mission's marker, accepts the invite and waits out the loading screen.
    /// </summary>
    protected Mission Accept(MissionType type)
    {
        Mission m = S.Missions[type];
        Assert.True(Player.FlyTo(m.transform.position, () => S.Invite.gameObject.activeSelf));
        Host.Click(S.Invite.gameObject);
        Assert.True(Player.WaitUntil(() => GameHandler.State == PlayState.Mission && Time.timeScale == 1, 5));
        return m;
    }
}
