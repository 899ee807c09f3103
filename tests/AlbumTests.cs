/*
 * Drives the host through the album screen and checks what the listing and the saved database
 * show: captured vehicles appear by name and the rest as hints, a New mark clears only for the row
 * that was tapped, the picture bonus is given once, and rows are hidden after a drag.
 */
using Xunit;

public class AlbumTests
{
	[Fact]
	public void CapturedVehiclesShowByNameTheRestWithHintsAndNewMarksGoOnceSeen()
	{
		// Only vehicles 2 and 3 start captured and new, so row 1 stays a hint and row 3 keeps its
		// mark after row 2 is tapped.
		using var host = new HostSession(HostSession.Preset("update Vehicle set IsCapture = 1, IsNew = 1 where Id in (2, 3)"));
		string album = host.Do("tap buttonAlbum", "wait 1.5");
		Assert.Equal("乗り物 02", HostSession.Text(album, "ItemName#2"));
		Assert.Equal("? ? ?", HostSession.Text(album, "ItemName#1"));
		Assert.Equal("01     ? ? ?", HostSession.Text(album, "textName"));
		Assert.True(HostSession.Shown(album, "New#2"));

		string seen = host.Do("tap Row#2", "wait 0.5");
		Assert.Equal("02     乗り物 02", HostSession.Text(seen, "textName"));
		Assert.False(HostSession.Shown(seen, "New#2"));
		Assert.True(HostSession.Shown(seen, "New#3"));
		Assert.Equal(0, host.Scalar<int>("select IsNew from Vehicle where Id = 2"));
		Assert.Equal(1, host.Scalar<int>("select IsNew from Vehicle where Id = 3"));
	}

	[Fact]
	public void ThePictureBonusIsGrantedOnce()
	{
		using var host = new HostSession(HostSession.Preset("update Vehicle set IsCapture = 1 where Id <= 5"));
		string album = host.Do("tap buttonAlbum", "wait 1.5");
		Assert.Equal("写真 5 枚達成！\\nハスの花 + 10", HostSession.Text(album, "textBonus"));
		Assert.Equal(10, host.Scalar<int>("select Flower from Base"));

		// Leaving to the title and reopening the album must not show the bonus popup again or add
		// more flowers.
		string again = host.Do("tap buttonOK", "wait 1", "key Escape", "wait 1", "tap buttonAlbum", "wait 1.5");
		Assert.Contains("scene: UI_Title", again);
		Assert.False(HostSession.Shown(again, "popUpBonus"));
		Assert.Equal(10, host.Scalar<int>("select Flower from Base"));
	}

	[Fact]
	public void ADragHidesRowsScrolledOutOfView()
	{
		using var host = new HostSession();
		host.Do("tap buttonAlbum", "wait 1.5");
		string dragged = host.Do("drag ScrollThumb -2", "wait 0.5");
		Assert.False(HostSession.Shown(dragged, "itemContent(Clone)#1"));
		Assert.True(HostSession.Shown(dragged, "itemContent(Clone)#20"));
	}
}
