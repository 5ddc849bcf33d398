using com.ootii.Messages;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void InitLoaderSavesADefaultProfileAndSendsTheCashUpdateAfterATenthOfASecond()
    {
        Host.Reset();
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "flight-tests", System.Guid.NewGuid().ToString("N"));
        float heard = -1;
        MessageDispatcher.AddListener("update_cash", m => heard = Time.time);
        Host.BeginScene();
        new GameObject("InitLoader").AddComponent<InitLoader>();
        Host.EndScene();

        Assert.Equal(500, Data.LoadProgress().Cash);
        Host.Frames(4);
        Assert.Equal(-1, heard);
        Host.Frames(2);
        Assert.InRange(heard, 0.099f, 0.121f);
    }
}
