/*
 * One boss movement step within a quest. Boss.QuestStart receives these as an array.
 */
using UnityEngine;

[System.Serializable]
public class QuestSet
{
	public Boss.MoveType     MoveType;
	public float             MoveSpeed;
	public int               TargetCount;
}
