/*
 * Check the sound manager: switches that write settings and raise one change event per real
 * change, menu music fading in, and gameplay music layers queued one after another. The tests also
 * cover the focus swap, kick sounds chosen per body part, and button clicks. Audio sources are
 * read by position, so the indexes follow the order of components on the manager's game object.
 */
using System.Linq;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenleRix;

public class SoundTests : Play
{
    static AudioSource[] Sources() { return SoundManager.instance.gameObject.components.OfType<AudioSource>().ToArray(); }

    [Fact]
    public void SwitchesWriteSettingsAndNotifyOncePerChange()
    {
        Start();
        var settings = UserProfileManager.instance.CurrentUser.Settings;
        Assert.True(SoundManager.instance.SoundEnabled);
        Assert.True(SoundManager.instance.MusicEnabled);
        var changes = 0;
        SoundManager.instance.onSoundChange += on => changes++;

        SoundManager.instance.SetSound(false);
        // Setting the same value twice raises one event. Switching sound back on and turning music
        // off add two more, for 3.
        SoundManager.instance.SetSound(false);
        Assert.False(settings.Sound);
        Assert.Equal(1, changes);
        SoundManager.instance.SwitchSound();
        SoundManager.instance.SetMusic(false);
        Assert.True(settings.Sound);
        Assert.False(settings.Music);
        Assert.Equal(3, changes);
        // With music off, every source except the first is disabled.
        Assert.DoesNotContain(Sources(), s => s != Sources()[0] && s.enabled);
    }

    [Fact]
    public void MenuMusicFadesInAndGameLayersChainByClipLength()
    {
        Start();
        EngineLoop.Run(12f);
        // Twelve seconds are enough for the menu source to reach full volume.
        Assert.Equal(1f, Sources()[1].volume);

        AudioSource.Played.Clear();
        GameStateManager.GoToState(GameStateType.PlayingGameplay);
        var layers = AudioSource.Played.Where(l => l.Contains("Music_Layer")).ToList();
        Assert.Equal(4, layers.Count);
        // The four layers are queued with growing delays, 1 s for the first and 31 s for the
        // second, so each delay follows from the clip lengths before it.
        Assert.EndsWith("after 1.00s", layers[0]);
        Assert.EndsWith("after 31.00s", layers[1]);
        Assert.EndsWith("after 116.00s", layers[3]);

        GameStateManager.GoToState(GameStateType.FinishingGameplay);
        // Finishing stops the four layer sources and keeps the menu source playing.
        Assert.All(Sources().Skip(2).Take(4), s => Assert.False(s.isPlaying));
        Assert.True(Sources()[1].isPlaying);
    }

    [Fact]
    public void FocusSwapsToSlowLayersAndFadesBack()
    {
        Start();
        SoundManager.instance.EnterFocus();
        // Focus mutes the four layers and plays source 6 in their place.
        Assert.All(Sources().Skip(2).Take(4), s => Assert.Equal(0f, s.volume));
        Assert.True(Sources()[6].isPlaying);

        SoundManager.instance.ExitFocus();
        // A quarter second into the fade back, the first layer is partway up. After another second
        // it is at full volume and source 6 is stopped.
        EngineLoop.Step(0.25f);
        Assert.InRange(Sources()[2].volume, 0.1f, 0.9f);
        EngineLoop.Run(1f);
        Assert.Equal(1f, Sources()[2].volume);
        Assert.False(Sources()[6].isPlaying);
    }

    [Fact]
    public void KicksPlayTheirPartsClipAndABalanceRepeatIsSilentOnce()
    {
        Start();
        var tricks = (TricksController)Scene.Find(typeof(TricksController));
        AudioSource.Played.Clear();
        // Three neck kicks give only two catch sounds, so one repeat is silent.
        tricks.Kick(TricksController.AnimationType.Trick, "neck", 0);
        tricks.Kick(TricksController.AnimationType.Trick, "neck", 0);
        tricks.Kick(TricksController.AnimationType.Trick, "neck", 0);
        tricks.Kick(TricksController.AnimationType.Trick, "Rainbow", 1);
        tricks.Kick(TricksController.AnimationType.TricksHead, "Header", 0);
        tricks.Kick(TricksController.AnimationType.IdleToKicking, "Start", 0);
        // The third and sixth space-separated fields of each log line are compared.
        Assert.Equal(new[] { "Kick_Catch1 2.80", "Kick_Catch1 2.80", "Kick_Knee1 7.00", "Kick_Head1 7.00" },
            AudioSource.Played.Select(l => l.Split(' ')[2] + " " + l.Split(' ')[5]).Take(4));
        Assert.StartsWith("Kick_Foot", AudioSource.Played[4].Split(' ')[2]);
    }

    [Fact]
    public void ButtonClickPlaysItsClipOnlyWhenInteractable()
    {
        Start();
        AudioSource.Played.Clear();
        // Only the click made while the button is interactable plays the confirm cue.
        Scene.PlayButton.OnPointerClick(null);
        Scene.PlayButton.GetComponent<Button>().interactable = false;
        Scene.PlayButton.OnPointerClick(null);
        Assert.Single(AudioSource.Played);
        Assert.Contains("HUD_Navigation_Confirm", AudioSource.Played[0]);
    }
}
