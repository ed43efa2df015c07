/*
 * Plays a pickup sound on start, picked by prize ID range, unless sound effects are muted. It also
 * lets the second child's GUI texture be replaced.
 */
using UnityEngine;

public class GetPrize : MonoBehaviour
{
	public int prizeID;
	public AudioClip[] clips = new AudioClip[4];

	void Start ()
	{
		if(GameManager.GetSEMute() != 0)
			return;

		// IDs of 126 or more play nothing, and clips needs four entries.
		if(prizeID < 31){
			audio.PlayOneShot(clips[0]);
		}else if(prizeID < 61){
			audio.PlayOneShot(clips[1]);
		}else if(prizeID < 105){
			audio.PlayOneShot(clips[2]);
		}else if(prizeID < 126){
			audio.PlayOneShot(clips[3]);
		}
	}

	public void SetTexture(Texture tx)
	{
		GUITexture t = gameObject.transform.GetChild(1).guiTexture;
		t.texture = tx;
	}
}
