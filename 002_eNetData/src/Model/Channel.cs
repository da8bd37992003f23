using System;
using UnityEngine;

/// <summary>
/// One effect-sound channel of the SoundManager: its audio source and the id of the sound it plays.
/// </summary>
[Serializable]
public class Channel
{
	public AudioSource _audioSrc;
	public string _soundId;
}
