/*
 * Tests the bus selection menu: each test stores the player's cash, opens the menu through Open,
 * then calls its button handlers and checks which objects are active, the saved PlayerPrefs
 * values, the cash label and the loaded level. Timed effects are reached by stepping frames with
 * Engine.Frame or Run, which advances in quarter seconds. Active returns the indexes of the active
 * objects among those passed, so new[] { 0 } means only the first one is shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Opens the menu scene, where bus 2 costs 500 and bus 3 1000.
    /// </summary>
    static BusSelectionScriptNew Open(int cash)
    {
        // Cash is stored before the scene is built so the label shows it on opening.
        PlayerPrefs.SetInt("UserCash", cash);
        BusSelectionScriptNew menu = Scenes.Menu();
        Engine.Frame(0.25f);
        return menu;
    }

    [Fact]
    public void OpeningOwnsEveryBusShowsBusOneAndTheCash()
    {
        // A zero time scale is set before opening so the check below shows that opening resets it
        // to 1.
        Time.timeScale = 0;
        BusSelectionScriptNew menu = Open(700);
        Assert.All(Enumerable.Range(1, 10), n => Assert.Equal(1, PlayerPrefs.GetInt("Bus" + n + "Status")));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { 0 }, Active(menu.Vehicles));
        // The label on opening has a leading space, unlike the "100" written after a purchase.
        Assert.Equal(" 700", menu.cashText.text);
        // On the first bus only the right arrow shows; nine right clicks reach bus ten, where only
        // the left arrow shows.
        Assert.Equal(new[] { 1 }, Active(menu.leftButton, menu.rightButton));
        for (int i = 1; i < 10; i++)
            menu.RightButtonClicked();
        Engine.Frame(0.25f);
        Assert.Equal(new[] { 0 }, Active(menu.leftButton, menu.rightButton));
    }

    [Fact]
    public void BrowsingShowsTheNextAndPreviousBus()
    {
        BusSelectionScriptNew menu = Open(0);
        menu.RightButtonClicked();
        menu.RightButtonClicked();
        // Two right clicks from bus one reach index 2, and one left click returns to index 1,
        // which vehicleNo counts from one as 2.
        Assert.Equal(new[] { 2 }, Active(menu.Vehicles));
        menu.LeftButtonClicked();
        Assert.Equal(new[] { 1 }, Active(menu.Vehicles));
        Assert.Equal(2, BusSelectionScriptNew.vehicleNo);
    }

    [Fact]
    public void BuyingTakesThePriceAndOwnsTheBus()
    {
        BusSelectionScriptNew menu = Open(600);
        menu.RightButtonClicked();
        // Opening owns every bus, so bus two is marked unowned here to reach the purchase path.
        PlayerPrefs.SetInt("Bus2Status", 0);
        menu.BuyButtonClicked();
        Engine.Frame(0.25f);
        Assert.Equal(new[] { 0 }, Active(menu.BuyDialog, menu.BuyButton, menu.leftButton, menu.rightButton));
        menu.NoButtonClickedBuyDialog();
        Assert.Equal(new[] { 1 }, Active(menu.BuyDialog, menu.BuyButton));
        menu.BuyButtonClicked();
        menu.YesButtonClickedBuyDialog();
        Assert.False(menu.BuyDialog.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
        // 600 minus bus two's price of 500 leaves 100.
        Assert.Equal(100, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("100", menu.cashText.text);
        // With 100 left, buying again opens the not-enough-cash dialog instead of the buy dialog.
        menu.BuyButtonClicked();
        Engine.Frame(0.25f);
        Assert.Equal(new[] { 0 }, Active(menu.NotEnoughCashDialog, menu.BuyDialog, menu.leftButton, menu.rightButton));
        menu.OkButtonNotEnoughCash();
        Assert.Equal(new[] { 1 }, Active(menu.NotEnoughCashDialog, menu.BuyButton));
    }

    [Fact]
    public void BusThreeCostsTheSecondPriceAndAnUnownedBusIsBoughtNotLoaded()
    {
        // 999 is one short of bus three's price of 1000.
        BusSelectionScriptNew menu = Open(999);
        menu.RightButtonClicked();
        menu.RightButtonClicked();
        PlayerPrefs.SetInt("Bus3Status", 0);
        menu.SelectButtonClicked();
        Assert.True(menu.NotEnoughCashDialog.activeSelf);
        menu.OkButtonNotEnoughCash();
        // Exactly 1000 is enough, so selecting the unowned bus opens the buy dialog and loads
        // nothing.
        PlayerPrefs.SetInt("UserCash", 1000);
        menu.SelectButtonClicked();
        Assert.Equal(new[] { 1 }, Active(menu.NotEnoughCashDialog, menu.BuyDialog));
        Run(2);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedBus"));
        Assert.Equal("BusSelection", Application.loadedLevelName);
    }

    [Fact]
    public void SelectingSavesTheBusThenShowsLoadingAndLoadsLevelOne()
    {
        BusSelectionScriptNew menu = Open(0);
        menu.RightButtonClicked();
        menu.SelectButtonClicked();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBus"));
        Image loading = Scenes.Image("Loading");
        // With time stopped, two seconds of frames show no loading image, so the delay counts
        // scaled time.
        Time.timeScale = 0;
        Run(2);
        Assert.False(loading.enabled);
        Time.timeScale = 1;
        Run(0.75f);
        Assert.False(loading.enabled);
        // The loading image appears after one second of scaled time, and Level1 loads half a
        // second later.
        Run(0.25f);
        Assert.True(loading.enabled);
        Assert.Equal("BusSelection", Application.loadedLevelName);
        Run(0.5f);
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void VideoPaysFiveHundredOnlyWhenAnAdIsReady()
    {
        BusSelectionScriptNew menu = Open(100);
        Advertisement.ready = false;
        menu.VideoButtonClicked();
        // Without a ready ad, neither the cash nor the shown count changes.
        Assert.Equal(new[] { 100, 0 }, new[] { PlayerPrefs.GetInt("UserCash"), Advertisement.shown });
        Advertisement.ready = true;
        menu.VideoButtonClicked();
        // A finished ad adds 500: 100 becomes 600.
        Assert.Equal(new[] { 600, 1 }, new[] { PlayerPrefs.GetInt("UserCash"), Advertisement.shown });
        Assert.Equal("600", menu.cashText.text);
    }

    [Fact]
    public void BackLoadsTheMainMenu()
    {
        Open(0).BackButtonClicked();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
