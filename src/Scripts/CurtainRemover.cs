/*
 * Destroys any object tagged as a prize that enters this object's trigger.
 */
using UnityEngine;

public class CurtainRemover : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Tag.Prize)
        {
            Destroy(other.gameObject);
        }
    }
}
