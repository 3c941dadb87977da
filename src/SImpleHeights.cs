/*
 * Starts the song and, each frame, compares its playback time with the next lightning time. When
 * that time is passed, a coroutine flashes the lightning object twice, 0.1 s on and 0.1 s off, and
 * the index moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SImpleHeights : MonoBehaviour
{
    public GameObject lightning;
    public AudioManager audioManager;

    private int lighningIndex = 0; 
    /// <summary>
    /// Seconds into the song, in ascending order, since the index only moves forward and at most
    /// one flash starts per frame.
    /// </summary>
    private float[] lightningTimers = new float[]{12.7f, 14.1f, 85.9f, 87.3f, 161.7f, 163.1f };

    // Start is called before the first frame update
    void Start()
    {
        audioManager.Play("Simple Heights");
    }

    // Update is called once per frame
    void Update()
    {
        
        if(lighningIndex < lightningTimers.Length && audioManager.GetTimer("Simple Heights") > lightningTimers[lighningIndex]) 
        {
            StartCoroutine(Lightning());
            lighningIndex++;
        }
        
    }

    IEnumerator Lightning() 
    {
        lightning.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        lightning.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        lightning.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        lightning.SetActive(false);
    }
}
