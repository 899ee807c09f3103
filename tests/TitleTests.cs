/*
 * Checks the title screen of a fresh HostSession: the startup scene order and labels, the stage
 * carousel arrows, the help screen, a sound choice kept across a restart, the share and more-games
 * actions, and the quit prompt on Escape. Each test reads the text that Do returns and, where a
 * choice is saved, the Base table.
 */
using System.Text.RegularExpressions;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartLoadsTheTitleWithStageOneOpenAndTheBanner()
	{
		using var host = new HostSession();
		// Do with no commands returns the startup output, so the anchored pattern needs UI_Load to
		// be the first reported scene, with UI_Title right after it.
		string shown = host.Do();
		Assert.Matches("^scene: UI_Load\r?\nscene: UI_Title", shown);
		Assert.Contains("banner: show", shown);
		Assert.Equal("Stage 1 の道", HostSession.Text(shown, "TextRoad#1"));
		Assert.Equal("Best  000 m", HostSession.Text(shown, "textBest#1"));
		Assert.Equal("ENERGY  020", HostSession.Text(shown, "textEnergy"));
		Assert.Equal("0", HostSession.Text(shown, "textSoLuongHoa"));
	}

	[Fact]
	public void ArrowsMoveTheCarouselToLockedStageTwoAndBack()
	{
		using var host = new HostSession();
		string next = host.Do("tap btnNext", "wait 1");
		// One step right moves the content to x -7.5, and stage two is locked, so its play button
		// shows sprite 14 marked off.
		Assert.Contains("stageContent @-7.5,0", next);
		Assert.Matches("buttonPlay @\\S+ sprite 14 \\[off\\]", next);
		Assert.StartsWith("Stage 1 で", HostSession.Text(next, "textDescription#2"));

		string back = host.Do("tap btnPrevious", "wait 1");
		Assert.Contains("stageContent @0,0", back);
		Assert.Matches("buttonPlay @\\S+ sprite 26\r?\n", back);
	}

	[Fact]
	public void HelpOpensAndCloses()
	{
		using var host = new HostSession();
		Assert.True(HostSession.Shown(host.Do("tap buttonHelp", "wait 1"), "helpScreen"));
		string closed = host.Do("tap buttonClose", "wait 1");
		Assert.False(HostSession.Shown(closed, "helpScreen"));
		Assert.Matches("buttonPlay @\\S+ sprite 26\r?\n", closed);
	}

	[Fact]
	public void SoundChoiceIsSavedAndSurvivesARestart()
	{
		string data;
		using (var host = new HostSession())
		{
			host.Do("tap buttonSound", "wait 1");
			Assert.Equal(0, host.Scalar<int>("select SoundOn from Base"));
			// Data is read while the first session is still open, because the second session is
			// built from it to show that the sound choice was saved and not just displayed.
			data = host.Data;
		}
		using (var again = new HostSession(data))
		{
			string shown = again.Do();
			Assert.Matches("buttonSound @\\S+ sprite 27", shown);
			Assert.Contains("SoundTitle @0,0 audio - volume", shown);
			again.Do("tap buttonSound", "wait 1");
			Assert.Equal(1, again.Scalar<int>("select SoundOn from Base"));
		}
	}

	[Fact]
	public void ShareSendsTheShareText()
	{
		using var host = new HostSession();
		Assert.Matches("share: .*VIETNAMESE ROAD.* \\[image share_image\\]", host.Do("tap buttonShare", "wait 1"));
	}

	[Fact]
	public void MoreGamesOpensTheLink()
	{
		using var host = new HostSession();
		Assert.Matches("open url: http", host.Do("tap buttonMoreGame", "wait 1"));
	}

	[Fact]
	public void BackKeyAsksBeforeQuitting()
	{
		using var host = new HostSession();
		Assert.True(HostSession.Shown(host.Do("key Escape", "wait 1"), "popUp"));
		string stay = host.Do("tap buttonNo", "wait 1");
		Assert.False(HostSession.Shown(stay, "popUp"));
		host.Do("key Escape", "wait 1");
		string rest = host.Do("tap buttonYes", "wait 1");
		// The multiline option lets the caret match at any line start, since the quit entry
		// follows other output from the tap.
		Assert.Matches("(?m)^quit", rest);
	}
}
