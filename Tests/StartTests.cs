/*
 * Checks the game's first start: InitLoader writes a default profile into an empty save folder and
 * sends the cash update after a delay; a new save, and then a saved profile on the next start,
 * reach the HUD text, the plane's nitro count and the free-roam state.
 */
using com.ootii.Messages;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void InitLoaderSavesADefaultProfileAndSendsTheCashUpdateAfterATenthOfASecond()
    {
        Host.Reset();
        NewFolder();
        float heard = -1;
        MessageDispatcher.AddListener("update_cash", m => heard = Time.time);
        Host.BeginScene();
        new GameObject("InitLoader").AddComponent<InitLoader>();
        Host.EndScene();

        Assert.Equal(500, Data.LoadProgress().Cash);
        // Four frames of 0.02 s give only about 0.08 s, short of the tenth of a second. The range
        // below accepts delivery on the fifth or sixth frame, because float rounding of the
        // countdown decides which.
        Host.Frames(4);
        Assert.Equal(-1, heard);
        Host.Frames(2);
        Assert.InRange(heard, 0.099f, 0.121f);
    }

    [Fact]
    public void ANewSaveGetsTheDefaultProfileOnTheHudAtTheFirstAirportAndASecondStartLoadsIt()
    {
        Start();
        Assert.Equal("00000500", S.CashText.text);
        Assert.Equal("15/20", S.NitroText.text);
        Assert.Equal(15, S.Plane.inputThrottleNitroCount);
        Assert.Equal(PlayState.FreeRoam, GameHandler.State);
        Assert.Same(S.Airports[0], GameHandler.CurrentAirport);
        Assert.Equal(15, Data.LoadProgress().Nitro);

        Data.SaveProgress(new PlayerProfile { Cash = 1234, Nitro = 7 });
        Start(folder: Application.persistentDataPath);
        Assert.Equal("00001234", S.CashText.text);
        Assert.Equal("7/20", S.NitroText.text);
        Assert.Equal(7, S.Plane.inputThrottleNitroCount);
    }
}
