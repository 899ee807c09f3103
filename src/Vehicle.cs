/*
 * Row type for the Vehicle table: the vehicles of each stage, their capture state (IsCapture, IsNew,
 * IsCurrentCapture), rarity (IsRare, with Rare the percent chance of coming up), a SpeedId into the
 * Speed table, and lineA–lineE, cumulative bounds ending at 100 for the lane where the vehicle
 * stops, all 0 for a vehicle that never stops.
 */
using UnityEngine;
using SQLite4Unity3d;

public class Vehicle {

    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public string NameJP { get; set; }
    public string Description { get; set; }
    public string Hint { get; set; }
    public int IsNew { get; set; }
    public int IsCapture { get; set; }
    public int IsCurrentCapture { get; set; }
    public int ImageID { get; set; }
    public int StageId { get; set; }
    public int IsRare { get; set; }
    public int Rare { get; set; }
    public int SpeedId { get; set; }
    public int lineA { get; set; }
    public int lineB { get; set; }
    public int lineC { get; set; }
    public int lineD { get; set; }
    public int lineE { get; set; }

}
