/*
 * With no started game on disk, Play opens the new-game screen rather than level selection.
 * Choosing the hardcore new game then switches to level selection and saves a started hardcore
 * game.
 */
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    [Fact]
    public void PlayBeforeAnyGameOpensTheNewGameScreenAndNewGameSavesAHardcoreGame()
    {
        Load(Scenes.MenuIndex);
        Click("Play");
        Assert.True(MainMenu.instance.startNewGame.activeSelf);
        Assert.False(MainMenu.instance.levelSelection.activeSelf);

        Click("NewGameHardcore");
        Assert.True(MainMenu.instance.levelSelection.activeSelf);
        ProgressContainer saved = ProgressContainer.Load(Application.persistentDataPath);
        Assert.True(saved.stats.hardcore);
        Assert.True(saved.stats.gameStarted);
        Assert.Empty(Debug.errors);
    }
}
