/*
 * Plays game audio two ways: positional one-shots via AudioSource.PlayClipAtPoint, picked by array
 * and index, and non-positional clips on three sources on this object. The existing source handles
 * UI and start sounds, and two sources added in Start handle effects and warnings. Setting a new
 * clip and calling Play stops what that source was playing, so three sources let the kinds
 * overlap.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip[] audioClips;

    public AudioClip[] attackSound;
    public AudioClip[] steamSound;
    public AudioClip[] exSound;
    float timer;
    AudioSource audioSource;

    public  AudioSource timeScaleEffect;

    AudioSource warningSource;

    List<AudioSource> listAudio = new List<AudioSource>();


    // Start is called before the first frame update
    void Start()
    {
        audioSource = this.GetComponent<AudioSource>();

        // Overwrites any inspector-assigned source, so the Play methods on these two need Start to
        // have run.
        timeScaleEffect= this.gameObject.AddComponent<AudioSource>();
        warningSource = this.gameObject.AddComponent<AudioSource>();
        timeScaleEffect.loop = false;
        warningSource.loop = false;
    }

    
    
    /// <summary>
    /// a picks the array: 0 audioClips, 1 attackSound, 2 steamSound; other values play nothing.
    /// Clips sound 5 units along negative z from pos.
    /// </summary>
    public void PlaySound(int n,int a,Vector3 pos)
    {
        if(a == 0)
        {
            if (audioClips[n] != null)
            {

                AudioSource.PlayClipAtPoint(audioClips[n], pos + new Vector3(0, 0, -5));

            }
        }
        else if(a == 1)
        {
            if (attackSound[n] != null)
            {
                AudioSource.PlayClipAtPoint(attackSound[n], pos + new Vector3(0, 0, -5));
            }
        }
        else if (a == 2)
        {
            if (steamSound[n] != null)
            {
                AudioSource.PlayClipAtPoint(steamSound[n], pos + new Vector3(0, 0, -5));
            }
        }
    }

    public void PlayStartSound()
    {
        audioSource.clip = audioClips[7];
        audioSource.Play();
    }

    /// <summary>
    /// UI sound effects
    /// </summary>
    public void PlayAudio(int n)
    {
        audioSource.clip = audioClips[n];
        audioSource.Play();
    }

    public void PlayExSound(int n)
    {
        timeScaleEffect.clip = exSound[n];
        timeScaleEffect.Play();
    }

    public void Warning(int n)
    {
        warningSource.clip = exSound[n];
        warningSource.Play();
    }

    public void PlayerDTAttack(int n, Vector3 pos)
    {
        AudioSource.PlayClipAtPoint(exSound[n], pos + new Vector3(0, 0, -5));
    }
}
