/*
 * Row type for the Item table, the shop's goods. EffectType picks what buying does: 0 adds Energy,
 * 1 lowers the saved Heal by Heal, 2 makes the step faster, 3 adds BatTu seconds of invincibility.
 * isUsedOnce marks items 29 and 30 as used.
 */
using UnityEngine;
using SQLite4Unity3d;

public class Item {

    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public string NameJP { get; set; }
    public string Description { get; set; }
    public string Hint { get; set; }
    public int IsLocked { get; set; }
    public int IsBought { get; set; }
    public int Price { get; set; }
    public int Energy { get; set; }
    public int EffectType { get; set; }
    public float Heal { get; set; }
    public float BatTu { get; set; }
    public int isUsedOnce { get; set; }

}
