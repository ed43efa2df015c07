/*
 * Update destroys the object only after StopEmit has been called and the emitter holds no
 * particles, so existing particles finish first.
 */
using UnityEngine;

// フェードアウトしつつ削除するパーティクルを生成するクラス
public class ParticleFadeout : MonoBehaviour
{
    private bool live = true;

    void Start()
    {      
    }

    /// <summary>
    /// パーティクルの終了処理を行うメソッド
    /// フェードアウトする
    /// </summary>
    public void StopEmit()
    {   
        live = false;
        particleEmitter.emit = false;
    }

    void Update () 
    { 
        if (!live && particleEmitter.particles.Length == 0) {
            Destroy(gameObject);
        }
    }
}
