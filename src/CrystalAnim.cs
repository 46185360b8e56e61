/*
 * Starts each crystal's active animation after a delay set by its parent's place among its
 * siblings. When the player touches it, it plays the collected animation with a pitch that rises
 * along the line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrystalAnim : MonoBehaviour
{
    private Animator animatorCrystal;
    AudioSource source;
    private int numberInLine;
    GameObject crystalParent;

    private void Awake()
    {
        animatorCrystal = GetComponent<Animator>();
        source = GetComponent<AudioSource>();
        crystalParent = transform.parent.gameObject;
    }

    private void Start()
    {
        numberInLine = crystalParent.transform.GetSiblingIndex() + 1;
        StartCoroutine(startAnimation(numberInLine));
        
    }

    IEnumerator startAnimation(int offset)
    {
        yield return new WaitForSeconds(offset * 0.4f);
        animatorCrystal.Play("anim_Crystal_Active");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            animatorCrystal.Play("anim_Crystal_Collected");
            // Example: a parent at sibling index 2 gives numberInLine 3, a 1.2 s start delay and a
            // pitch of 1.45.
            source.pitch = 1f + (numberInLine * 0.15f);
            source.Play();
        }
    }
}
