/*
 * Base for components that start playback on request and report progress.
 */
using UnityEngine;

public abstract class PlayingInterface : MonoBehaviour
{
    public abstract void Play();
    public abstract bool isPlaying{get;}
}
