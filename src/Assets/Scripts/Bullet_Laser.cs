/*
 * Finish destroys the laser's whole GameObject.
 */
using UnityEngine;

//!< Gun_Laser が銃口に付けるレーザー
public class Bullet_Laser : MonoBehaviour
{
    //!< レーザーを終える
    public void Finish()
    {
        Destroy( gameObject );
    }
}
