/*
 * Asset listing music tracks; Intro returns the first entry of Tracks.
 */
using UnityEngine;

public class Music : ScriptableObject {
	public AudioClip[] Tracks;
	public AudioClip[] SlowTracks;
	public AudioClip Intro
	{ 
		get {
			return Tracks[0];
		}
	}

}
