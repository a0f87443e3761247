/*
 * Asset of contact sound clips; array fields hold several variants per contact type.
 */
using UnityEngine;

public class KickSounds : ScriptableObject
{
	public AudioClip[] Foot;
	public AudioClip[] Knee;
	public AudioClip[] Head;
	public AudioClip[] Grass;
	public AudioClip GrassUp;
	public AudioClip GrassDown;
	public AudioClip[] Catch;
}
