/*
 * Row type for the Base table, which holds saved player settings and progress; DataService reads
 * its first row and updates its fields by Id.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

public class Base {

    public String Id { get; set; }
    public int SoundOn { get; set; }
    public int Energy { get; set; }
    public int Flower { get; set; }
    public int Level { get; set; }
    public int ViewAds { get; set; }
    public int IsFirst { get; set; }
    public float TocDo { get; set; }
    public float Heal { get; set; }
    public float BatTu { get; set; }

    public int FirstUse { get; set; }
}
