/*
 * Deactivates the assigned pickup object when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class CollectibleStandard : MonoBehaviour
{
    public GameObject pickup;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {            
            pickup.SetActive(false);
        }
    }
}
