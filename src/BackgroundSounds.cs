/*
 * Asset grouping background audio clips and cheer clips.
 */
using UnityEngine;

public class BackgroundSounds : ScriptableObject {
	public AudioClip[] BackgroundClips;
	public AudioClip[] Cheers;
}
