/*
 * Erases every saved PlayerPrefs entry when this object starts.
 */
using UnityEngine;

public class InitPrefs : MonoBehaviour
{
	void Start()
	{
		PlayerPrefs.DeleteAll();
	}
	
	void Update()
	{
	}
}
