/*
 * Gives every achievement a progress count and a goal; IncreaseAchievementProgress adds one per
 * call, marks the achievement completed when the count reaches the goal and leaves it untouched
 * afterwards.
 */
using System.Collections.Generic;

/// <summary>
/// Holds one Achievement for each member of the Achievements enum, in enum order, so GameSettings
/// can save and restore them by index.
/// </summary>
public class AchievementsManager : Singleton<AchievementsManager>
{
    public List<Achievement> achievements;

    private void Awake()
    {
        achievements = new List<Achievement>();

        // GetValues lists members in value order, so the list index matches the (int)a cast used
        // below only while the members run 0, 1, 2 without gaps.
        foreach (Achievements a in System.Enum.GetValues(typeof(Achievements)))
        {
            achievements.Add(new Achievement(GetGoal(a)));
        }
    }

    private int GetGoal(Achievements a)
    {
        switch (a)
        {
            case Achievements.nice100:
            case Achievements.great100:
            case Achievements.excellent100:
            case Achievements.curve100:
                return 100;
            case Achievements.throw500:
                return 500;
            case Achievements.throw10000:
                return 10000;
            default:
                // Every other achievement, such as twoInRow, completes on its first call.
                return 1;
        }
    }

    public void IncreaseAchievementProgress(Achievements a)
    {
        Achievement achievement = achievements[(int)a];

        if (!achievement.CheckCompleted())
        {
            achievement.SetProgress(achievement.GetProgress() + 1);

            // throw500 completes on its 500th call; once completed, later calls change nothing.
            if (achievement.GetProgress() >= achievement.goal)
            {
                achievement.SetCompleted();
            }
        }
    }
}

public class Achievement
{
    public int goal;
    private int progress;
    private bool completed;

    public Achievement(int goal)
    {
        this.goal = goal;
    }

    public int GetProgress()
    {
        return progress;
    }

    public void SetProgress(int progress)
    {
        this.progress = progress;
    }

    public bool CheckCompleted()
    {
        return completed;
    }

    public void SetCompleted()
    {
        completed = true;
    }
}
