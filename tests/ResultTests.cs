/*
 * Plays stages to the result screen through the host and checks best scores, what a passing run
 * unlocks, item unlocks at seven captures, the result buttons and the flowers an ad adds.
 */
using System.Linq;
using Xunit;

public class ResultTests
{
	[Fact]
	public void APassingRunIsANewBestThatOpensStageTwoOnce()
	{
		using var host = new HostSession();
		// Sixty taps are enough to pass stage 1; the extra two seconds reach the result screen.
		string result = host.Do(HostSession.Run(60).Append("wait 2").ToArray());
		// A new best shows the same distance as the score line, with Best in place of Score.
		string best = HostSession.Text(result, "textScore#1").Replace("Score", "Best");
		Assert.Equal(best, HostSession.Text(result, "textBest#1"));
		Assert.True(HostSession.Shown(result, "New#1"));
		Assert.Equal("STAGE: 2\\nが開放されました！", HostSession.Text(result, "textLevel"));
		int score = host.Scalar<int>("select BestScore from Stage where Id = 1");
		Assert.True(score >= host.Scalar<int>("select PassScore from Stage where Id = 1"));
		Assert.Equal(0, host.Scalar<int>("select IsLock from Stage where Id = 2"));
		Assert.Equal(0, host.Scalar<int>("select IsLocked from Item where Id = 8"));

		// A replay with no taps must leave the best and the stored score as they were, with no New
		// mark and no unlock popup.
		string weaker = host.Do(new[] { "tap buttonOK", "wait 1", "tap buttonReplay", "wait 2" }.Concat(HostSession.Run(0)).Append("wait 2").ToArray());
		// Carriage returns are removed so that the scene order check also holds with Windows line
		// endings.
		Assert.Contains("scene: UI_Load\nscene: UI_Play", weaker.Replace("\r", ""));
		Assert.Equal("Score  000 m", HostSession.Text(weaker, "textScore#1"));
		Assert.Equal(best, HostSession.Text(weaker, "textBest#1"));
		Assert.False(HostSession.Shown(weaker, "New#1"));
		Assert.False(HostSession.Shown(weaker, "popUp"));
		Assert.Equal(score, host.Scalar<int>("select BestScore from Stage where Id = 1"));

		string title = host.Do("key Escape", "wait 1");
		Assert.Contains("scene: UI_Title", title);
		Assert.Equal("Stage 2 の道", HostSession.Text(title, "TextRoad#2"));
	}

	[Theory]
	[InlineData(6, 1)]
	[InlineData(7, 0)]
	public void StageOneItemsOpenAtSevenCaptures(int captures, int locked)
	{
		// Vehicles 1 to N are captured; items 5, 6 and 7 stay locked at six captures and open at
		// seven.
		using var host = new HostSession(HostSession.Preset("update Vehicle set IsCapture = 1 where Id <= ?", captures));
		host.Do(HostSession.Run(0));
		Assert.Equal(new[] { locked, locked, locked }, Enumerable.Range(5, 3).Select(id => host.Scalar<int>("select IsLocked from Item where Id = ?", id)));
	}

	[Fact]
	public void ResultButtonsKeepALockedStageLockedAndOpenTheAlbumAndTheShop()
	{
		using var host = new HostSession();
		host.Do(HostSession.Run(0).Append("wait 2").ToArray());
		// Stage 2 is still locked here, so after choosing it, replay changes no scene and its
		// button shows the off sprite.
		string locked = host.Do("tap btnNext", "wait 1", "tap buttonHelp", "wait 1", "key Escape", "wait 1", "tap buttonReplay", "wait 2");
		Assert.DoesNotContain("scene:", locked);
		Assert.Matches("buttonReplay @\\S+ sprite 0 \\[off\\]", locked);
		Assert.Contains("scene: UI_Album", host.Do("tap buttonAlbum", "wait 1"));
		host.Do("key Escape", "wait 1", "tap buttonPlay", "wait 2");
		Assert.Contains("scene: UI_Shop", host.Do(HostSession.Run(0).Concat(new[] { "wait 2", "tap buttonShop", "wait 1" }).ToArray()));
	}

	[Theory]
	[InlineData(0, 5, 1)]
	[InlineData(3, 10, 0)]
	public void AFinishedAdAddsFlowersAndTheFourthGivesTen(int viewAds, int added, int counter)
	{
		// From ViewAds 0 an ad adds 5 flowers and sets the counter to 1; from 3 the fourth ad adds
		// 10 and the counter goes back to 0.
		using var host = new HostSession(HostSession.Preset("update Base set ViewAds = ?, Flower = 4", viewAds));
		host.Do(HostSession.Run(0).Append("wait 2").ToArray());
		string shown = host.Do("tap buttonAds", "wait 2");
		Assert.Contains("ad: show", shown);
		Assert.Equal((4 + added).ToString(), HostSession.Text(shown, "textSoLuongHoa"));
		Assert.Equal(4 + added, host.Scalar<int>("select Flower from Base"));
		Assert.Equal(counter, host.Scalar<int>("select ViewAds from Base"));
	}

	[Fact]
	public void WithoutAnAdReadyTheNoticeShowsForTwoSecondsAndNothingIsAdded()
	{
		// The --ads notready setting makes the host report that no ad is ready.
		using var host = new HostSession(HostSession.Preset("update Base set Flower = 4"), "--ads", "notready");
		host.Do(HostSession.Run(0).Append("wait 2").ToArray());
		string notice = host.Do("tap buttonAds", "wait 1");
		Assert.True(HostSession.Shown(notice, "noAds"));
		Assert.DoesNotContain("ad: show", notice);
		Assert.False(HostSession.Shown(host.Do("wait 1.5"), "noAds"));
		Assert.Equal(4, host.Scalar<int>("select Flower from Base"));
	}
}
