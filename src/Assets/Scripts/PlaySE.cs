/*
 * Plays the attached AudioSource once on creation unless sound effects are muted.
 */
using UnityEngine;

public class PlaySE : MonoBehaviour {
	void Awake() {
		if( GameManager.GetSEMute() == 0 ){
			if( audio != null ){
				audio.Play();
			}
		}
	}
}
