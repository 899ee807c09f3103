using SQLite4Unity3d;
using System;
using System.Linq;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using System.Collections.Generic;


public class DataService
{

    private SQLiteConnection _connection;
    public DataService(string DatabaseName)
    {

        #if UNITY_EDITOR
        var dbPath = string.Format(@"Assets/StreamingAssets/{0}", DatabaseName);
#else
        // check if file exists in Application.persistentDataPath
        var filepath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);

        if (!File.Exists(filepath))
        {
            // if it doesn't ->
            // open StreamingAssets directory and load the db ->

#if UNITY_ANDROID 
            var loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);  // this is the path to your StreamingAssets in android
            while (!loadDb.isDone) { }
            // then save to Application.persistentDataPath
            File.WriteAllBytes(filepath, loadDb.bytes);

#elif UNITY_IOS
            var loadDb = Application.dataPath + "/Raw/" + DatabaseName;  // this is the path to your StreamingAssets in iOS
                                                                         // then save to Application.persistentDataPath
                File.Copy(loadDb, filepath);
#elif UNITY_WP8
                var loadDb = Application.dataPath + "/StreamingAssets/" + DatabaseName;
                // then save to Application.persistentDataPath
                File.Copy(loadDb, filepath);

#elif UNITY_WINRT
		 var loadDb = Application.dataPath + "/StreamingAssets/" + DatabaseName;
		// then save to Application.persistentDataPath
		File.Copy(loadDb, filepath);
		
#else
	var loadDb = Application.dataPath + "/StreamingAssets/" + DatabaseName;
		// then save to Application.persistentDataPath
		File.Copy(loadDb, filepath);
	
#endif

        }

        var dbPath = filepath;
#endif
        _connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite);
#if UNITY && NETFX_CORE

        /***********************************************
    code added to handle issues initializing SQLite on Windows 8 
    devices. This is __NOT__ part of 
    the vanilla SQLite library.
        ***********************************************/
        // first, check to see if NETFX_CORE has been defined. This directive 
        // enables Windows 8 specific code
        // the file is NOT present in the DLL for non NETFX_CORE libraries

        // next, look for a static void on the connection class that we can call
        // directly. This allows us to keep all the changes in this handler script
        var orms = _connection.GetType().GetTypeInfo().DeclaredFields.Where(prop => prop.Name.Equals("orm"));
        if (orms.Count() > 0)
        {
            // found it 
            var orm = orms.First();

            // get the type of the orm field
            var ormType = orm.FieldType;

            // look for a method on the ORM type called 'bindings' that takes 
            // one param that we can use to trigger DNA Generation for Windows 8
            // if we find it, we call it here which bypasses the
            // InvalidProgramException that whe typically see in these situations
            // this is safe to leave in place for the other platforms as the ORM 
            // type will not have a bindings field or property for methods to 
            // discover !
            var foundBindings = from method in ormType.FindMembers(
                  MemberTypes.Method,
                  BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic,
                  (info, criteria) => ((info as MethodInfo).Name.Equals("bindings") &&
                        (info as MethodInfo).GetParameters().Length == 1), null)
                                select method;
            if (foundBindings.Count() > 0)
            {
                var binding = foundBindings.First();
                binding.Invoke(orm, new object[] { null });
            }
        }
#endif
    }

    public void CreateDB()
    {
        _connection.CreateTable<Stage>();
        _connection.CreateTable<Item>();
        _connection.CreateTable<Vehicle>();
        _connection.CreateTable<Base>();
    }

    public IEnumerable<Vehicle> ThongTinPhuongTien()
    {
        return _connection.Table<Vehicle>();
    }

    public IEnumerable<Stage> ThongTinCacManChoi()
    {
        return _connection.Table<Stage>();
    }
    public IEnumerable<Item> ThongTinSanVat()
    {
        return _connection.Table<Item>();
    }
    public IEnumerable<Base> ThongTinBase()
    {
        return _connection.Table<Base>();
    }
    public Base GetTableBase()
    {
        return _connection.Table<Base>().ElementAt(0);
    }
    public Stage GetTableStage()
    {
        return _connection.Table<Stage>().ElementAt(0);
    }
    public Bonus GetTableBonus()
    {
        return _connection.Table<Bonus>().ElementAt(0);
    }
    public void UpdatePhuongTienMoi(int _id)
    {
        _connection.Query<Vehicle>("UPDATE Vehicle SET IsNew = 1 , IsCapture=1, IsCurrentCapture = 1 WHERE Id = ?", _id);
    }

    public void UpdateAllPhuongTienThanhCu()
    {
        _connection.Query<Vehicle>("UPDATE Vehicle SET IsCurrentCapture = 0");
    }

    //IsNew =1: xe tai co , 0: khong hinh anh
    public void UpdateIsNewPhuongTien(int _id)
    {
        _connection.Query<Vehicle>("UPDATE Vehicle SET IsNew = 0 WHERE Id = ?", _id);
    }
    public IEnumerable<Vehicle> SelectPhuongTienIsNew(int _ID)
    {
        return _connection.Query<Vehicle>("SELECT * from Vehicle WHERE IsNew = 1 and IsCurrentCapture = 0 AND Id!=?", _ID);
    }
    public void UpdateSanVatMoi(int _isBought, int _id)
    {
        _connection.Query<Item>("UPDATE Item SET IsBought = ? WHERE Id = ?", _isBought, _id);
    }
    public void UpdateViewAds(int _viewAds, int _id)
    {
        _connection.Query<Base>("UPDATE Base SET ViewAds = ? WHERE Id = ?", _viewAds, _id);
    }
    public void UpdateEnergyBase(int _energy, int _id)
    {
        _connection.Query<Base>("UPDATE Base SET Energy = ? WHERE Id = ?", _energy, _id);
    }
    public void UpdateCanhSen(int _flower, int _id)
    {
        _connection.Query<Base>("UPDATE Base SET Flower = ? WHERE Id = ?", _flower, _id);
    }
    public void UpdateSoundBase(int _sound, int _id)
    {
        _connection.Query<Base>("UPDATE Base SET SoundOn = ? WHERE Id = ?", _sound, _id);
    }

    public IEnumerable<Vehicle> GetVehicleWithStage(int _stage)
    {
        return _connection.Table<Vehicle>().Where(v => v.StageId == _stage);
    }


    public void UpdateUnLockStage(int stage)
    {
        _connection.Query<Stage>("UPDATE Stage SET IsLock = 0 WHERE Id = ?", stage);
    }

    public void UpdateUnLockItem(int item)
    {
        _connection.Query<Item>("UPDATE Item SET IsLocked = 0 WHERE Id = ?", item);
    }

    public void UpdateHelpScreen(int isFirst)
    {
        _connection.Query<Base>("UPDATE Base SET IsFirst = ?", isFirst);

    }

    public void UpdateBestScore(int bestScore,int stage)
    {
        _connection.Query<Stage>("UPDATE Stage SET BestScore = ? WHERE Id = ?", bestScore,stage);
    }

    public void UpdateUseItem(int _isUsedOnce, int _id)
    {
        _connection.Query<Item>("UPDATE Item SET isUsedOnce = ? WHERE Id = ?", _isUsedOnce, _id);
    }

    public void UpdateSpeedBase(float _tocDo, int _id)
    {
        _connection.Query<Base>("UPDATE Base SET TocDo = ? WHERE Id = ?", _tocDo, _id);
    }
    public void UpdateHealBase(float _heal, int _id)
    {
        _connection.Query<Base>("UPDATE Base SET Heal = ? WHERE Id = ?", _heal, _id);
    }
    public void UpdateTimeBatTu(float _batTu, int _id)
    {
        _connection.Query<Base>("UPDATE Base SET BatTu = ? WHERE Id = ?", _batTu, _id);
    }
    public void UpdateFirstUseItem(int isFirstUse)
    {
        _connection.Query<Base>("UPDATE Base SET FirstUse = ?", isFirstUse);

    }
    //********************* Tạo hàng **************************
    public Stage CreateStage(string _name, string _description, int _bestScore, int _mapImageID, int _destinationImage, int _isLock)
    {
        var p = new Stage
        {
            Name = _name,
            Description = _description,
            BestScore = _bestScore,
            MapImageID = _mapImageID,
            DestinationImageID = _destinationImage,
            IsLock = _isLock
        };
        _connection.Insert(p);
        return p;
    }
    public Item CreateItem(string _name, string _description, string _hint, int _isLock, int _isBought, int _price, int _energy)
    {
        var p = new Item
        {
            NameJP = _name,
            Description = _description,
            Hint = _hint,
            IsLocked = _isLock,
            IsBought = _isBought,
            Price = _price,
            Energy = _energy
        };
        _connection.Insert(p);
        return p;
    }
    public Vehicle CreateVehicle(string _name, string _description, string _hint, int _isNew, int _isCaptured, int _imageID, int _stageID, int _isRare, int _rare, int _speedId)
    {
        var p = new Vehicle
        {
            NameJP = _name,
            Description = _description,
            Hint = _hint,

            IsNew = _isNew,
            IsCapture = _isCaptured,
            ImageID = _imageID,
            StageId = _stageID,
            IsRare = _isRare,
            Rare = _rare,
            SpeedId = _speedId

        };
        _connection.Insert(p);
        return p;
    }
    public Speed GetVehicleSpeed(int SpeedId)
    {
        return _connection.Table<Speed>().Where(sp=>sp.Id == SpeedId).ElementAt(0);
    }
    public Vehicle GetVehicleWithID(int id)
    {
        return _connection.Table<Vehicle>().Where(ve => ve.Id == id).ElementAt(0);
    }
    public IEnumerable<Bonus> getBonusByCapturePicTotal(int capturePicTotal, int isReceive)
    {
        return _connection.Query<Bonus>("select * from Bonus where PicTotal <= ? and IsReceive = ?;", capturePicTotal, isReceive);
    }
    public void setIsReceiveBonus(int isReceive, int bonusId)
    {
        _connection.Query<Bonus>("update Bonus set IsReceive = ? where Id = ?;", isReceive, bonusId);
    }
    public IEnumerable<Bonus> getPicTotalBonus()
    {
        return _connection.Query<Bonus>("select PicTotal from Bonus");
    }
    
    public IEnumerable<Stage> DebugUnLockStage(int idStage)
    {
        return _connection.Query<Stage>("update Stage set IsLock=0 where Id=?", idStage);
    }
    public void resetData()
    {
        _connection.Query<Base>("Update Base set SoundOn = 1, Energy = 20, Flower = 0, Level = 1, IsFirst = 1, TocDo = 0.15, Heal = 5, BatTu = 0");
        _connection.Query<Stage>("Update Stage set BestScore = 0;");
        _connection.Query<Stage>("Update Stage set IsLock = 1 where Id BETWEEN 2 and 4;");
        _connection.Query<Vehicle>("Update Vehicle set IsNew = 0, IsCapture = 0;");
        _connection.Query<Item>("Update Item set IsBought = 0, IsLocked = 1, isUsedOnce = 0 where Id BETWEEN 5 and 28;");
        _connection.Query<Item>("Update Item set IsBought = 0, IsLocked = 0 where Id BETWEEN 1 and 4;");// item nay luon
        _connection.Query<Item>("Update Item set IsBought = 0, IsLocked = 0 where Id BETWEEN 29 and 30;");
        _connection.Query<Bonus>("Update Bonus set IsReceive = 0;");
    }
}
