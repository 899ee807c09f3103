/*
 * Plays stages through the host and checks the countdown, distance, energy and flower texts,
 * vehicle capture and stun, what stops at time up, and which vehicles stage two sends. The last
 * test runs the lane setup script in this process against a fresh database. Object lines in a
 * listing are read with regular expressions, so object names and the "@" position format matter.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[Collection("Engine statics")]
public class PlayTests
{
	/// <summary>
	/// Group 1 is the full object name to tap, such as Xe12#2, and group 2 is its vehicle id.
	/// </summary>
	static readonly Regex Vehicle = new Regex("^ +(Xe(\\d+)(#\\d+)?) @", RegexOptions.Multiline);

	[Fact]
	public void AStageRunsFromCountdownToTheResultWithTheFlowersKept()
	{
		using var host = new HostSession();
		string start = host.Do("tap buttonPlay", "wait 1.5");
		Assert.Contains("scene: UI_Play", start);
		Assert.Equal("2", HostSession.Text(start, "textDemNguoc"));
		Assert.Equal("000 m", HostSession.Text(start, "textQuangDuong"));

		// By now the four-second start has passed, so the countdown text is empty; two taps read
		// 002 m, and energy has dropped by one.
		string walked = host.Do("wait 2.5", "tap VungCham", "wait 0.5", "tap VungCham", "wait 0.5");
		Assert.Contains("banner: view 1 hidden", walked);
		Assert.Equal("", HostSession.Text(walked, "textDemNguoc"));
		Assert.Equal("002 m", HostSession.Text(walked, "textQuangDuong"));
		Assert.Equal("ENERGY  019", HostSession.Text(walked, "textEnergy"));
		string flowers = HostSession.Text(walked, "textCanhSen");

		string timeUp = host.Do("wait 18.5");
		Assert.Equal("TIME UP", HostSession.Text(timeUp, "textDemNguoc"));
		Assert.Equal("ENERGY  000", HostSession.Text(timeUp, "textEnergy"));
		// The flower count on screen at time up must equal what was saved.
		Assert.Equal(flowers, "x " + host.Scalar<int>("select Flower from Base"));

		string result = host.Do("wait 3");
		Assert.Contains("scene: UI_Result", result);
		Assert.Equal("Score  002 m", HostSession.Text(result, "textScore#1"));
	}

	[Fact]
	public void TappingAVehicleSavesItAsCapturedAndNew()
	{
		using var host = new HostSession();
		Match xe = Vehicle.Match(host.Do("tap buttonPlay", "wait 5"));
		Assert.True(xe.Success);
		int id = int.Parse(xe.Groups[2].Value);
		Assert.Equal(0, host.Scalar<int>("select IsCapture from Vehicle where Id = ?", id));

		host.Do("tap " + xe.Groups[1].Value, "wait 0.1");
		Assert.Equal(1, host.Scalar<int>("select IsCapture from Vehicle where Id = ?", id));
		Assert.Equal(1, host.Scalar<int>("select IsNew from Vehicle where Id = ?", id));
	}

	[Fact]
	public void AVehicleStunsTheWalkerForHealSecondsThenHeMovesAgain()
	{
		using var host = new HostSession(HostSession.Preset("update Base set Heal = 3, BatTu = 1"));
		string shown = host.Do("tap buttonPlay", "wait 4", "tap VungCham", "wait 0.4");
		// Polls in 0.1 s steps, up to 40 times, until the walker shows the stun clip BatTinh.
		for (int i = 0; i < 40 && !shown.Contains("clip BatTinh"); i++) shown = host.Do("wait 0.1");
		Assert.Contains("clip BatTinh", shown);
		string distance = HostSession.Text(shown, "textQuangDuong");

		// With Heal = 3, a tap 2.5 s into the stun moves nothing; 0.6 s later the stun is over and
		// a tap changes the distance.
		Assert.Equal(distance, HostSession.Text(host.Do("tap VungCham", "wait 2.5"), "textQuangDuong"));
		string free = host.Do("wait 0.6");
		Assert.DoesNotContain("clip BatTinh", free);
		Assert.NotEqual(distance, HostSession.Text(host.Do("tap VungCham", "wait 0.1"), "textQuangDuong"));
	}

	[Fact]
	public void AtTimeUpVehiclesStopAndTapsDoNothing()
	{
		// With energy 2, time is up 2 s after the 4 s start, so a wait of 6.1 s lands just past
		// it.
		using var host = new HostSession(HostSession.Preset("update Base set Energy = 2"));
		string ended = host.Do("tap buttonPlay", "wait 6.1");
		Assert.Equal("TIME UP", HostSession.Text(ended, "textDemNguoc"));
		string later = host.Do("tap VungCham", "wait 1");
		Assert.NotEmpty(Positions(ended));
		Assert.Equal(Positions(ended), Positions(later));
		Assert.Equal("000 m", HostSession.Text(later, "textQuangDuong"));
		Assert.Contains("scene: UI_Result", host.Do("wait 1.5"));
	}

	[Fact]
	public void StageTwoSendsStageTwoVehicles()
	{
		using var host = new HostSession(HostSession.Preset("update Stage set IsLock = 0 where Id = 2"));
		string shown = host.Do("tap btnNext", "wait 1", "tap buttonPlay", "wait 8");
		var ids = Vehicle.Matches(shown).Select(m => int.Parse(m.Groups[2].Value)).ToList();
		Assert.NotEmpty(ids);
		Assert.All(ids, id => Assert.Contains(id, Const.LIST_ID_XE_STAGE_2));
	}

	[Fact]
	public void StageOneLanesHoldAtMostTheBandLimitOfVehicleLanesInARow()
	{
		DataService ds = DataServiceTests.FreshCopy(out _);
		Common.ds = ds;
		Common.stage = 1;
		Common.listLoaiLan.Clear();
		UnityEngine.Random.InitState(1);
		new UnityEngine.GameObject("ThietLapLan").AddComponent<CON_ThietLapLanScript>();
		var runs = new System.Collections.Generic.List<int>();
		int run = 0;
		foreach (int loaiLan in Common.listLoaiLan)
		{
			// Lane types 98 and above end a run of vehicle lanes; for types 1, 2, 98, 3 the runs
			// are 1, 2, 0, 1.
			run = loaiLan >= 98 ? 0 : run + 1;
			runs.Add(run);
		}
		Assert.Equal(200, runs.Count);
		Assert.All(runs.Take(25), length => Assert.InRange(length, 0, 3));
		Assert.All(runs, length => Assert.InRange(length, 0, 5));
	}

	static string[] Positions(string listing)
	{
		return Regex.Matches(listing, "^ +Xe\\S* @\\S+", RegexOptions.Multiline).Select(m => m.Value).ToArray();
	}
}
