/*
 * Holds a list of audio clips assigned in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using LogicEngine;

public class AllAudioMono : MonoBehaviour
{
    public List<AudioClip> audioList = new List<AudioClip>();
}
