using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Level1FromTheMenuRunsToTheWinScreenAndSavesIt()
    {
        Play(1);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.True(GameManager.instance.allowedToControl);
        Wait(30f);
        Assert.IsType<WinScreen>(Top);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelComplete"));
        Assert.Empty(Engine.errors.FindAll(e => !(e is System.NullReferenceException)));
    }
}
