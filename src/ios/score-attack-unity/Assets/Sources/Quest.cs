/*
 * Quest definition read by QuestManager: trigger type, chance, coin reward, time limit and boss
 * move steps.
 */
using UnityEngine;

[System.Serializable]
public class Quest
{
	public enum EType
	{
		FIRE_COUNT,
		GET_PRIZE_RATE,
	};

	public EType   Type;
	public int     TypeParam;
	public int     Coin;
	public float   Time;
	public QuestSet[] QuestSets;
}
