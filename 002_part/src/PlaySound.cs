/*
 * Plays its assigned clip through the shared AudioManager when Play is called.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public AudioClip soundClip;

    public void Play()
    {
        Helpers.audioManager.PlayASound(soundClip,1);
    }
}
