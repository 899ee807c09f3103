/*
 * Row type for the Stage table: one row a stage, read in Id order by the title and result
 * carousels. IsLock 1 hides the map and shows PassScoreTxt; a best score at or over PassScore
 * opens the next stage.
 */
using UnityEngine;
using SQLite4Unity3d;

public class Stage {

    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int BestScore { get; set; }
    public int MapImageID { get; set; }
    public int DestinationImageID { get; set; }
    public int IsLock { get; set; }
    public int PassScore { get; set; }
    public string PassScoreTxt { get; set; }

}
