/*
 * Checks the data service against a fresh copy of the default database: creating rows, the unlock
 * and update calls, and resetData restoring the starting values.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one at a time, and these tests set static fields such as
/// Application.persistentDataPath.
/// </summary>
[Collection("Engine statics")]
public class DataServiceTests
{
	/// <summary>A DataService over a fresh copy of the default database, as the game's first start makes it.</summary>
	internal static DataService FreshCopy(out string data)
	{
		// Each call gets its own temporary folder, and the service leaves its database copy there.
		data = Directory.CreateTempSubdirectory("vnr").FullName;
		Application.persistentDataPath = data;
		Application.dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		return new DataService("VietNamRoad_v2_Default.db");
	}

	[Fact]
	public void CreateRowsResetAndDebugUnlockWorkOnTheRealDatabase()
	{
		DataService ds = FreshCopy(out string data);
		Assert.True(File.Exists(Path.Combine(data, "VietNamRoad_v2_Default.db")));

		Stage stage = ds.CreateStage("Stage 5", "", 0, 5, 5, 1);
		Item item = ds.CreateItem("Item 31", "", "", 1, 0, 40, 2);
		Vehicle vehicle = ds.CreateVehicle("Xe 53", "", "", 0, 0, 53, 4, 0, 0, 1);
		Assert.Equal(5, stage.Id);
		Assert.Equal(40, ds.ThongTinSanVat().Single(i => i.Id == item.Id).Price);
		Assert.Equal(4, ds.GetVehicleWithID(vehicle.Id).StageId);

		ds.DebugUnLockStage(3);
		ds.UpdateUnLockItem(6);
		ds.UpdatePhuongTienMoi(1);
		ds.UpdateCanhSen(77, 1);
		ds.UpdateBestScore(40, 1);
		Assert.Equal(0, ds.ThongTinCacManChoi().ElementAt(2).IsLock);

		// After the unlocks above, reset must give flowers 0, energy 20 and heal 5, open only
		// stage 1, lock item 6 again and leave vehicle 1 uncaptured.
		ds.resetData();
		Base b = ds.GetTableBase();
		Assert.Equal((0, 20, 5f), (b.Flower, b.Energy, b.Heal));
		Assert.Equal(new[] { 0, 1, 1, 1 }, ds.ThongTinCacManChoi().Take(4).Select(s => s.IsLock));
		Assert.Equal(0, ds.ThongTinCacManChoi().First().BestScore);
		Assert.Equal(1, ds.ThongTinSanVat().Single(i => i.Id == 6).IsLocked);
		Assert.Equal(0, ds.GetVehicleWithID(1).IsCapture);
	}
}
