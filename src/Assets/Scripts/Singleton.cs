/*
 * Keeps the first object carrying this component alive across scene loads. Any later copy destroys
 * its whole GameObject in Awake, so reloading a scene that contains it still leaves a single
 * instance.
 */
using UnityEngine;

public class Singleton : MonoBehaviour
{
	//=========================================================================
	// Constant Members
	//=========================================================================

    // シングルトンのプレハブはインスタンスが1つなのでstaticで管理
    private static GameObject sInstance = null;

    //=========================================================================
    // MonoBehaviour Methods
    //=========================================================================
    private void Awake(){
		
		// インスタンスが既に作成されていれば自分を破棄
        if (sInstance != null) {
			
			// 自分を破棄
            Destroy(gameObject);
        } else {
			
			// 破棄しない設定をする
            DontDestroyOnLoad(gameObject);

            sInstance = gameObject;

        }
    }
}
