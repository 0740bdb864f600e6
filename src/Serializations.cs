/*
 * Declares the achievement identifiers and two serializable structs: one holds an achievement's
 * progress count and completion flag, the other the sound, music and everyplay toggles.
 */
using ChartboostSDK;
using UnityEngine;

public enum Achievements
{
    throwBall,
    niceCatch,
    greatCatch,
    excellentCatch,
    curveCatch,
    nice100,
    great100,
    excellent100,
    curve100,
    twoInRow,
    throw500,
    curveNice,
    curveGreat,
    curveExcellent,
    tenInRow,
    throw10000,
    firstCatch
}

[System.Serializable]
public struct SL_Achievement
{
    public int value;
    public bool completed;
}

[System.Serializable]
public struct SL_Options
{
    public bool sound;
    public bool music;
    public bool everyplay;
}
