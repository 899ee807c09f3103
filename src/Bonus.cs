/*
 * Reward row that becomes claimable once captured pictures reach PicTotal; IsReceive marks it as
 * taken.
 */
using UnityEngine;
using SQLite4Unity3d;

public class Bonus {

    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int PicTotal { get; set; }
    public int Prize { get; set; }
    public int IsReceive { get; set; }

}
