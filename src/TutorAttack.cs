/*
 * A tutorial attack that, when its cast progress reaches 1, ends the cast and starts the battle
 * tutor's retry step.
 */
using UnityEngine;

public class TutorAttack : Attack
{
	public override void Execute()
	{
		if (IsCasting)
		{
			var newTime = Time.time;
			_progress = UpdateProgress();
			if (_progress >= 1)
			{
				IsCasting = false;
				_finishTime = newTime;
				onCastDone();
			}
		}
		else
		{
		}
	}

	protected override void onCastDone()
	{
		BattleTutor.Instance.Step5();
	}
}
