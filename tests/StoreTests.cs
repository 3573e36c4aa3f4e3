/*
 * Checks that the lifetime no-ads store item decides whether ads run. A save marking the game
 * started, with level 0 last opened, is written before the menu loads. The menu's link buttons and
 * the unpaid purchase are then clicked, and the item is granted through the store inventory. The
 * store is initialized again afterwards, whether the test passes or not.
 */
using System;
using System.IO;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class StoreTests : World
{
    [Fact]
    public void TheUnpaidNoAdsItemLeavesAdsOnAndOnceGivenTurnsThemOff()
    {
        new ProgressContainer { stats = { gameStarted = true, lastOpenedLevel = 0 } }.Save(Application.persistentDataPath);
        Load(Scenes.MenuIndex);
        Assert.True(SoomlaStore.Initialized);
        Assert.Equal("YOUR_ADS_GAME_ID", Advertisement.gameId);
        // Opened links are read from console output, so standard output goes to a string writer
        // and is restored in finally even when an assert throws.
        TextWriter console = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Click("NoAds");
            Click("OtherGames");
            Click("BuyNoAds");
            Engine.Step();
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.leavemealone", log.ToString());
            Assert.Contains("OpenURL http://games.example/other-games/", log.ToString());
            Assert.True(Game.IsAdsEnabled());

            // Granting one unit of the product must turn ads off. The show count taken next must
            // not grow when level 1 is started.
            StoreInventory.GiveItem(NORRATEC_StoreAssets.NO_ADS_LIFETIME_PRODUCT_ID, 1);
            Engine.Step();
            Assert.False(Game.IsAdsEnabled());
            int ads = Advertisement.showCount;
            Click("Play");
            Engine.Step();
            Click("Level1");
            Engine.Step(5);
            Assert.Equal(Scenes.Level1Index, Application.loadedLevel);
            Assert.False(Game.IsAdsEnabled());
            Assert.Equal(ads, Advertisement.showCount);
            Assert.Empty(Debug.errors);
        }
        finally
        {
            Console.SetOut(console);
            SoomlaStore.Initialize(new NORRATEC_StoreAssets());
        }
    }
}
