/*
 * Runs the special bonus area. On a timer it activates prizes from child PrizeGenerators. When
 * StartZone succeeds, it waits for the Information queue to empty, then opens the special curtain
 * and spawns the StartSpecialTime object. Start finds the curtain by tag and name, and when the
 * curtain finishes closing, ResetPrizes makes every generator produce special prizes again.
 */
using UnityEngine;

/// <summary>
/// スペシャルボーナスをまとめる責務の人.
/// </summary>
public class SpecialZone : MonoBehaviour
{
	public int StartRate;
	public Transform StartSpecialTime;
	public float OpenSeconds;	// 開くまでの時間
	public float GenerateSeconds;
	
	private Curtain mCurtain;
	private PrizeGenerator[] mGenerators;
	private float mGenerateSeconds;
	private bool mReserveOpen;
	private Information mInformation;

	private void Awake()
	{
		mCurtain = null;
		mGenerators = null;
		mGenerateSeconds = 0;
	}

	private void Start ()
	{
		GameObject[] curtains = GameObject.FindGameObjectsWithTag("Curtain");
		for(int index = 0; index < curtains.Length; ++index)
		{
			if(curtains[index].name == "Curtain_Special")
			{
				mCurtain = curtains[index].GetComponent<Curtain>();
				break;
			}
		}
		
		mGenerators = GetComponentsInChildren<PrizeGenerator>();
		mInformation = GameObject.Find("Information").GetComponent<Information>();
		
		ResetPrizes();
	}
	
	private void Update ()
	{
		// Returning while paused also stops the generation timer.
		if(GameState.Get(GameState.PAUSE)) return;
		
		if(mGenerateSeconds >= GenerateSeconds)
		{
			// Starting at a random generator and wrapping round spreads the prizes out. If every
			// generator is busy, the timer isn't reset, so the next frame tries again.
			int offset = Random.Range(0, mGenerators.Length);
			for(int index = 0; index < mGenerators.Length; index++)
			{
				int addr = (offset + index) % mGenerators.Length;
				if(mGenerators[addr].IsPrizeActive()) continue;
				
				mGenerators[addr].ActivePrize();
				mGenerateSeconds = 0;
				break;
			}
		}
		
		if(mReserveOpen)
		{
			// The curtain opens only once no information messages are queued.
			if(mInformation.GetQueueCount() == 0)
			{
				mCurtain.SetOpen(OpenSeconds);
				// 点滅表示
				GameMain.CreateObject(StartSpecialTime, StartSpecialTime.position, Quaternion.identity);
				mReserveOpen = false;
			}
		}
		
		// While the stage is cleared and the curtain is closed, the zone is forced to start on
		// every such frame.
		if(GameState.Get(GameState.STAGE_CLEAR) && !mCurtain.IsOpen())
		{
			// ネタ出し中にステージクリアしたら強制スタート
			StartZone(true);
		}
		
		mGenerateSeconds += Time.deltaTime;
	}
	
	void OnCloseCurtainFinish()
	{
		ResetPrizes();
	}
	
	public void Close()
	{
		if(!mCurtain.CheckCurtain(true))
		{
			mCurtain.SetOpen(1.0f);
		}
	}
	
	public bool IsClose()
	{
		return mCurtain.IsOpen();
	}
	
	/// <summary>
	/// Without iForce, the zone opens with a StartRate percent chance, since Random.Range(0,100)
	/// yields 0 to 99. A StartRate of 30 passes on 30 of those 100 values.
	/// </summary>
	public void StartZone(bool iForce)
	{
		// 出現チャンス
		if(!iForce) if(Random.Range(0,100) >= StartRate) return;

		mReserveOpen = true;
	}
	
	public void ResetPrizes()
	{
		for(int index = 0; index < mGenerators.Length; index++)
		{
			mGenerators[index].GenerateSpecialForce();
		}
	}
}
