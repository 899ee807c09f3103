/*
 * Drives the shop through scripted taps and waits in a HostSession, then checks both the text the
 * session reports and the values saved in the Base and Item tables, read back by SQL. Each test
 * starts from a preset that sets the flower count, so that prices and results can be checked
 * against a known balance.
 */
using System;
using System.Linq;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Builds the commands that open the shop, pick the given row and confirm the purchase; callers
	/// append what follows the confirmation, such as the OK tap.
	/// </summary>
	static string[] Buy(int row)
	{
		return new[] { "tap buttonShop", "wait 1", "tap Row#" + row, "wait 0.5", "tap buttonBuy", "wait 0.5", "tap buttonYes", "wait 0.5" };
	}

	[Theory]
	[InlineData(1, "Energy", 25)]
	[InlineData(2, "Heal", 4.5)]
	[InlineData(3, "TocDo", 0.135)]
	[InlineData(4, "BatTu", 0.2)]
	public void BuyingSpendsThePriceAndSavesTheEffect(int item, string column, double value)
	{
		using var host = new HostSession(HostSession.Preset("update Base set Flower = 20"));
		// The price is read from the Item table rather than fixed, so the expected balance follows
		// the stored data; with 20 flowers and a price of 8, the label must read "x 12" and Flower
		// must be 12.
		int price = host.Scalar<int>("select Price from Item where Id = ?", item);
		string bought = host.Do(Buy(item).Concat(new[] { "tap buttonOK", "wait 0.5" }).ToArray());
		Assert.Equal("x " + (20 - price), HostSession.Text(bought, "textSoLuongHoaHienCo"));
		Assert.Equal("このアイテムはすでに購入済みです", HostSession.Text(bought, "textFunction"));
		Assert.Equal(20 - price, host.Scalar<int>("select Flower from Base"));
		Assert.Equal(1, host.Scalar<int>("select IsBought from Item where Id = ?", item));
		Assert.Equal(value, host.Scalar<double>("select " + column + " from Base"), 4);
	}

	[Fact]
	public void TooFewFlowersShowTheNotEnoughDialogAndChangeNothing()
	{
		using var host = new HostSession(HostSession.Preset("update Base set Flower = 9"));
		string shown = host.Do("tap buttonShop", "wait 1", "tap Row#3", "wait 0.5", "tap buttonBuy", "wait 0.5");
		Assert.StartsWith("ハスの花が足りない", HostSession.Text(shown, "textBuy"));
		host.Do("tap buttonOK", "wait 0.5");
		// Dismissing the dialog must leave everything untouched; TocDo staying at 0.15 shows that
		// item 3's effect, which the theory expects to be 0.135 after a purchase, was not applied.
		Assert.Equal(9, host.Scalar<int>("select Flower from Base"));
		Assert.Equal(0, host.Scalar<int>("select IsBought from Item where Id = 3"));
		Assert.Equal(0.15, host.Scalar<double>("select TocDo from Base"), 4);
	}

	[Fact]
	public void ABoughtItemTwentyNineIsUsedAndMarkedUsed()
	{
		using var host = new HostSession(HostSession.Preset("update Base set Flower = 10"));
		host.Do(Buy(29).Concat(new[] { "tap buttonOK", "wait 0.5", "tap buttonUse", "wait 0.5" }).ToArray());
		string used = host.Do("tap buttonUseYes", "wait 0.5");
		Assert.Contains("復活速度+１秒", HostSession.Text(used, "textUse"));
		Assert.Matches("buttonUse @\\S+ sprite 13", used);
		Assert.Equal(1, host.Scalar<int>("select isUsedOnce from Item where Id = 29"));
		Assert.Equal(1, host.Scalar<int>("select FirstUse from Base"));
		Assert.Equal(4.0, host.Scalar<double>("select Heal from Base"), 4);

		// After closing the use result, tapping Use again must not reopen the popup or apply the
		// effect a second time, so Heal stays at 4.0.
		string again = host.Do("tap buttonUseOk", "wait 0.5", "tap buttonUse", "wait 0.5");
		Assert.False(HostSession.Shown(again, "popUpUse"));
		Assert.Equal(4.0, host.Scalar<double>("select Heal from Base"), 4);
	}

	[Fact]
	public void ALockedItemShowsItsHintADragHidesRowsAndBackReturnsToTheTitle()
	{
		using var host = new HostSession();
		string locked = host.Do("tap buttonShop", "wait 1", "tap Row#5", "wait 0.5");
		Assert.Equal("乗り物を 7 台撮影すると開放", HostSession.Text(locked, "textDescription"));
		Assert.Matches("buttonBuy @\\S+ sprite 11 \\[off\\]", locked);
		Assert.True(HostSession.Shown(locked, "itemContent(Clone)#1"));

		// Dragging the scroll thumb by -2 moves the list far enough that the first row is hidden
		// and the eighth row becomes visible.
		string dragged = host.Do("drag ScrollThumb -2", "wait 0.5");
		Assert.False(HostSession.Shown(dragged, "itemContent(Clone)#1"));
		Assert.True(HostSession.Shown(dragged, "itemContent(Clone)#8"));
		Assert.Contains("ScrollThumb @3.33,-2.35", dragged);

		// Carriage returns are stripped so that the two scene lines match whichever line ending
		// the output uses.
		Assert.Contains("scene: UI_Load\nscene: UI_Title", host.Do("key Escape", "wait 1").Replace("\r", ""));
	}
}
