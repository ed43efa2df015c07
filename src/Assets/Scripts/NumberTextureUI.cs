/*
 * Shows an integer using one child GUITexture per digit. Start orders the digits right to left and
 * reapplies any number set before it ran.
 */
using UnityEngine;

public class NumberTextureUI : MonoBehaviour
{
    public Texture2D[] Numbers;
    
    GUITexture[] mTextures;
    int mNumber;

    public void SetNumber( int iNumber )
    {
        mNumber = iNumber;
        if( mTextures != null )
        {
            bool is_zero = true;
            for( int i = 0; i < mTextures.Length; i ++ )
            {
                // The first slot always shows a digit, so 0 displays as a single 0. Later slots
                // show only while digits remain; e.g. 305 fills three slots and hides the rest.
                if( is_zero || iNumber > 0 )
                {
                    mTextures[i].enabled = true;
                    mTextures[i].texture = Numbers[iNumber % 10];
                    iNumber /= 10;
    
                    is_zero = false;
                }
                else
                {
                    mTextures[i].enabled = false;
                }
            }
        }
    }

	void Awake()
    {
        mTextures = null;
        mNumber = 0;
    }

	void Start()
	{
        GUITexture[] unsort = GetComponentsInChildren<GUITexture>();
        
        int count = unsort.Length;
        
        mTextures = new GUITexture[count];
        for( int i = 0; i < count; i ++ )
        {
            int j;
            for( j = 0; j < i; j ++ )
            {
                // Insertion sort by descending x: each texture goes before the first one to its
                // left, so index 0 is the rightmost slot and holds the ones digit.
                if( mTextures[j].transform.position.x < unsort[i].transform.position.x )
                {
                    for( int k = i; k > j; k -- )
                    {
                        mTextures[k] = mTextures[k - 1];
                    }
                    
                    break;
                }
            }
            mTextures[j] = unsort[i];
        }
        
        SetNumber( mNumber );
	}
}
