/*
 * Counts down from the time limit by frame time on each UpdateCondition call. At zero it raises
 * success or fail, depending on successOnZero. Each update also reports progress, which refreshes
 * the displayed clock.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeLimitCondition : ObjectiveCondition
{
    protected readonly float timeLimit;
    protected readonly bool successOnZero;
    protected float remainingTime;

    public TimeLimitCondition(float _timeLimit, bool _successOnZero) : base()
    {
        timeLimit = _timeLimit;
        successOnZero = _successOnZero;
    }

    public float RemainingTime
    {
        get { return remainingTime; }
    }

    public override void Begin()
    {
        // The countdown restarts from the full limit on every Begin.
        remainingTime = timeLimit;
        base.Begin();
    }

    public override void Stop()
    {
        base.Stop();
    }

    public override void UpdateCondition()
    {
        base.UpdateCondition();

        // Time.deltaTime assumes UpdateCondition runs once per frame; calling it more often makes
        // the clock run faster.
        remainingTime -= Time.deltaTime;

        if (remainingTime <= 0)
        {
            // A success-on-zero timer raises success only, even when no one listens for it.
			if(successOnZero)
			{
				if (GlobalConditionSuccess != null)
					GlobalConditionSuccess();
			}
			else if(GlobalConditionFail != null)
            	GlobalConditionFail();

			if(successOnZero)
			{
				if (ConditionSuccess != null)
					ConditionSuccess();
			}
			else if(ConditionFail != null)
				ConditionFail();

            // Reset to zero so the suffix reads 00:00.
            remainingTime = 0;
        }

        ConditionChanged();
    }

    public override List<string> GetPrefixes()
    {
        List<string> result = new List<string>();

        result.Add(I2.Loc.ScriptLocalization.Get("Objectives/Time Limit Objective"));

        return result;
    }

    public override List<string> GetSuffix()
    {
        List<string> result = new List<string>();

        var t = new System.DateTime();
        // Counts whole seconds only: 75.9 s shows as 01:15. Hours are not shown, so 3725 s reads
        // 02:05.
        t = t.AddSeconds((long)RemainingTime);
        string suffix;
        // Under 15 seconds the clock turns red.
        if (RemainingTime < 15)
        {
            suffix = " <color=red>" + string.Format("{0:D2}:{1:D2}", t.Minute, t.Second) + "</color>";
        }
        else
        {
            suffix = " <color=orange>" + string.Format("{0:D2}:{1:D2}", t.Minute, t.Second) + "</color>";
        }

        result.Add(suffix);

        return result;
    }

}
