using System;
using System.IO;
using System.Linq;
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
        folder = folder ?? NewFolder();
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
    /// A fresh save folder, made the persistent data path.
    /// </summary>
    protected static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "flight-tests", Guid.NewGuid().ToString("N"), "save");
        Application.persistentDataPath = folder;
        return folder;
    }

    /// <summary>
    /// The next start of the game on the same save.
    /// </summary>
    protected Scene Restart()
    {
        return Start(folder: Application.persistentDataPath);
    }

    /// <summary>
    /// How often the game's jingle player has played this clip.
    /// </summary>
    protected int Played(string clip)
    {
        return S.GameHandler.GetComponent<AudioSource>().PlayedClips.Count(c => c.name == clip);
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
