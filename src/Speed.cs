/*
 * Row type for the Speed table: ThoiGian is the seconds a vehicle takes to cross the road.
 */
using UnityEngine;
using SQLite4Unity3d;

public class Speed {

    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public float ThoiGian { get; set; }

}
