/*
 * Holds a reference to a goal's animator, set in the Inspector.
 */
using UnityEngine;

public class GoalInfo : MonoBehaviour
{
	public Animator _stageGoalAnimator;
}
