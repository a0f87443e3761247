/*
 * Asset holding the clips for interface and gameplay feedback sounds, assigned in the Unity
 * editor. Each field holds one clip except HUD_PerfectRising, which holds several.
 */
using UnityEngine;

public class HUDSounds : ScriptableObject
{
    public AudioClip HUD_Camera_Record;
    public AudioClip HUD_Camera_Shutter;
    public AudioClip HUD_Coin_Collect;
    public AudioClip HUD_Coin_Collect_Many;
    public AudioClip HUD_Navigation_Click;
    public AudioClip HUD_Window_Slide;
    public AudioClip HUD_Buy;
    public AudioClip HUD_Fail;
    public AudioClip HUD_Revive;
    public AudioClip HUD_Ready;
    public AudioClip HUD_RoundStart;
    public AudioClip HUD_Customization_Open;
    public AudioClip HUD_Customization_Close;
    public AudioClip HUD_Navigation_Side_Scroll;
    public AudioClip HUD_Navigation_Confirm;
    public AudioClip HUD_Navigation_Cancel;
    public AudioClip HUD_Combo;
    /// <summary>
    /// Unlike the other fields, this one is an array, so one cue can hold several clips.
    /// </summary>
    public AudioClip[] HUD_PerfectRising;
    public AudioClip HUD_EXP_Boost;
    public AudioClip HUD_Coin_Spend;
    public AudioClip HUD_Score_Counting;
    public AudioClip HUD_Failed_Trick;
    public AudioClip HUD_Progress_Bar;
    public AudioClip HUD_Unlock_Generic;
    public AudioClip HUD_Level_Up;
    public AudioClip HUD_Unlock_Acheivement;
	public AudioClip HUD_EnergyUsed;
	public AudioClip HUD_EnergyDepleted;
	public AudioClip HUD_EnergyRefill;
}
