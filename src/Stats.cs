using UnityEngine;

public class Stats : Singleton<Stats>
{
    public int bestScore;
    public int throwsTotal;
    public int caughtTotal;
    public int caughtRate;
    public int caughtNice, caughtGreat, caughtExcellent;
    public int totalPercent;
    public int totalPoints;
    public int teamRed, teamBlue, teamYellow;

    //accuracy formula
    public int CaughtRate
    {
        get { return caughtRate; }
        set 
        {
            // Every assigned value adds to totalPercent and caughtRate becomes the average, e.g.
            // total 150 with caughtTotal 1 gives 150 / 2 = 75.
            totalPercent += value;
            //caught total needs to be +1, because there can't be zero caughts
            caughtRate = (int)((float)totalPercent / (caughtTotal + 1)); 
        }
    }
}
