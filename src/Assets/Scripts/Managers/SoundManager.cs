/*
 * Drives the game's audio through AudioSources created on this object. A main source carries an
 * ambience loop and every one-shot effect, one source plays menu music, four gameplay music layers
 * play in sequence, and two slow layers take over while focus is entered. Awake builds the sources
 * and Start launches a coroutine that loads the HUD, music, kick and background assets in order.
 * That coroutine then starts the menu music, subscribes to game state changes and keeps firing
 * random background clips. The sound and music switches are the sources' own enabled flags, copied
 * into the current user's settings. State changes swap menu and gameplay music, and EnterFocus and
 * ExitFocus swap the gameplay layers for the slow ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Managers;
using Assets.Scripts.Sounds;
using ZenleRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Managers
{
    public class SoundManager : Singleton<SoundManager>
    {
        private HUDSounds HudSounds;
        private AudioSource mainSource;
        private AudioSource musicSource;
        private AudioSource[] musicSources;
        private AudioSource[] slowMusicSources;
        private BackgroundSounds BackgroundSounds;
        private KickSounds KickSounds;
        private Music Music;
        /// <summary>
        /// Awake makes this the looping clip of the main source, so it has to be set before Awake
        /// runs.
        /// </summary>
        public AudioClip BackgroundLoop;
        /// <summary>
        /// Raised with the new value by both SoundEnabled and MusicEnabled.
        /// </summary>
        public Action<bool> onSoundChange;

        private float offsett;

        /// <summary>
        /// Base volume scale for kick one-shots. Balance-trick catches use 40% of it, which is 2.8
        /// at the default of 7.
        /// </summary>
        public float kickVolume = 7f;
        private float blendtime = 0.01f;
        private Coroutine GamePlayer;
        /// <summary>
        /// Filled by DisableSound and read back by RestoreSound. There is one saved value for all
        /// four gameplay layers.
        /// </summary>
        private float mainBeforeDisableVolume;
        private float musicBeforeDisableVolume;
        private float inGameMusicBeforeDisableVolume;

        /// <summary>
        /// Mutes by volume, not by the enabled flags, so SoundEnabled and MusicEnabled still report
        /// their old values. Pair each call with a RestoreSound, because a second DisableSound
        /// first would overwrite the saved volumes with zeros.
        /// </summary>
        public void DisableSound()
        {
            mainBeforeDisableVolume = mainSource.volume;
            musicBeforeDisableVolume = musicSource.volume;
            musicSource.volume = 0;
            mainSource.volume = 0;

            // Only the first layer's volume is saved, so RestoreSound gives that single value to
            // every layer.
            inGameMusicBeforeDisableVolume = musicSources[0].volume;
            foreach (var audioSource in musicSources)
            {
                audioSource.volume = 0;
            }
        }

        /// <summary>
        /// Before any DisableSound the saved fields are still at their default of zero, so a
        /// restore then silences these sources.
        /// </summary>
        public void RestoreSound()
        {
            musicSource.volume = musicBeforeDisableVolume;
            mainSource.volume = mainBeforeDisableVolume;

            foreach (var audioSource in musicSources)
            {
                audioSource.volume = inGameMusicBeforeDisableVolume;
            }
        }

        /// <summary>
        /// The main source's enabled flag is the sound switch. While it is off, PlaySound,
        /// PlayKick, OnButtonClick and the background loop play nothing.
        /// </summary>
        public bool SoundEnabled
        {
            get { return mainSource.enabled; }
            set
            {
                // Returning early on no change keeps settings writes and onSoundChange calls to
                // real changes only.
                if (mainSource.enabled == value)
                {
                    return;
                }

                mainSource.enabled = value;

                // The profile setting is written only when it differs, and it is skipped when the
                // current user has no settings object.
                var settings = Singleton<UserProfileManager>.instance.CurrentUser.Settings;
                if (settings != null)
                {
                    if (settings.Sound != value)
                    {
                        settings.Sound = value;
                    }
                }

                // Copying the delegate to a local first means the call goes to the same invocation
                // list that passed the null check.
                var handler = onSoundChange;
                if (handler != null)
                {
                    handler(value);
                }
            }
        }

        /// <summary>
        /// Switches the menu source and all six gameplay layers together. StartGameMusic,
        /// ReturnToMenuMusic, EnterFocus and ExitFocus do nothing while this is off.
        /// </summary>
        public bool MusicEnabled
        {
            get { return musicSource.enabled; }
            set
            {
                if (musicSource.enabled == value)
                {
                    return;
                }

                musicSource.enabled = value;

                foreach (var audioSource in musicSources)
                {
                    audioSource.enabled = value;
                }

                foreach (var audioSource in slowMusicSources)
                {
                    audioSource.enabled = value;
                }

                var settings = Singleton<UserProfileManager>.instance.CurrentUser.Settings;
                if (settings != null)
                {
                    if (settings.Music != value)
                    {
                        settings.Music = value;
                    }
                }

                // The same event as for sound is raised here, carrying the music value.
                var handler = onSoundChange;
                if (handler != null)
                {
                    handler(value);
                }
            }
        }

        public void SwitchSound()
        {
            SoundEnabled = !SoundEnabled;
        }

        public void SetSound(bool setTo)
        {
            SoundEnabled = setTo;
        }

        public void SetMusic(bool setTo)
        {
            MusicEnabled = setTo;
        }

        protected override void Awake()
        {
            base.Awake();

            // spatialBlend 0 makes each source play in 2D, so its position in the scene has no
            // effect.
            mainSource = gameObject.AddComponent<AudioSource>();
            mainSource.spatialBlend = 0;
            mainSource.loop = true;
            mainSource.clip = BackgroundLoop;
            mainSource.Play();
            // The main source ends up disabled, so effects stay silent until SetSound or
            // SoundEnabled switches it on.
            mainSource.enabled = false;

            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.spatialBlend = 0;
            musicSource.loop = true;
            musicSource.enabled = false;

            // Fixed counts of four and two. InitMusicSources, StartGameMusic, TurnOnMusic and
            // EnterFocus index these arrays directly.
            musicSources = new AudioSource[4];
            for (int i = 0; i < musicSources.Length; i++)
            {
                musicSources[i] = gameObject.AddComponent<AudioSource>();
                musicSources[i].enabled = false;
            }

            slowMusicSources = new AudioSource[2];
            for (int i = 0; i < slowMusicSources.Length; i++)
            {
                slowMusicSources[i] = gameObject.AddComponent<AudioSource>();
                slowMusicSources[i].enabled = false;
            }
        }

        private void Start()
        {
            // Loading runs as a coroutine so Start returns at once. The sound assets arrive on
            // later frames, which is why the HUD methods check for null.
            StartCoroutine(LoadSounds());
            // The profile's switches apply once the player is in, and each change of the player's coins is heard.
            Singleton<UserProfileManager>.instance.OnCurrentUserInitialize += user =>
            {
                SetSound(user.Settings.Sound);
                SetMusic(user.Settings.Music);
                user.Inventory.OnBindingUpdate += message =>
                {
                    if (message.Name == "CoinsChange")
                    {
                        PlayCoins((int)message.Value);
                    }
                };
            };
        }

        /// <summary>
        /// Each asset load is awaited before the next starts, so HUD sounds become usable first and
        /// kick and background sounds last.
        /// </summary>
        private IEnumerator LoadSounds()
        {
            var r = Resources.LoadAsync<HUDSounds>("Sounds/HUDSounds");

            yield return r;
            HudSounds = r.asset as HUDSounds;

            r = Resources.LoadAsync<Music>("Sounds/Music");
            yield return r;
            Music = r.asset as Music;
            // Music has to be loaded before the layers get their clips and before menu music
            // starts. The state-change handler is attached only after that, so StartGameMusic
            // always finds clips on the layers.
            InitMusicSources();

            StartCoroutine(StartMenuMusic());

            Singleton<GameStateManager>.instance.onStateChange += InstanceOnOnStateChange;

            // PlayKick returns early while this is still null.
            r = Resources.LoadAsync<KickSounds>("Sounds/KickSounds");
            yield return r;
            KickSounds = r.asset as KickSounds;

            r = Resources.LoadAsync<BackgroundSounds>("Sounds/BackgroundSounds");
            yield return r;
            BackgroundSounds = r.asset as BackgroundSounds;

            Debug.Log("Sounds loaded");

            // Runs for as long as the coroutine lives. A clip is still picked and waited on while
            // sound is off, so the ambience timing continues unheard.
            while (true)
            {
                var index = UnityEngine.Random.Range(0, BackgroundSounds.BackgroundClips.Length);
                var clip = BackgroundSounds.BackgroundClips[index];
                if (mainSource.enabled)
                {
                    mainSource.PlayOneShot(clip, 2);
                }

                // Random.Range with floats gives 2 to 8 times the clip length, so a 3-second clip
                // is followed by a pause of 6 to 24 seconds, measured from its start.
                yield return new WaitForSeconds(Random.Range(2f, 8f) * clip.length);
            }
        }

        /// <summary>
        /// Gives Tracks[i] to musicSources[i - 1], starting at i = 1. With five tracks, layers 0 to
        /// 3 get tracks 1 to 4. Each layer takes the current MusicEnabled state.
        /// </summary>
        private void InitMusicSources()
        {
            AudioSource source = null;
            for (int i = 1; i < Music.Tracks.Length; i++)
            {
                source = musicSources[i - 1];
                source.spatialBlend = 0f;
                source.playOnAwake = false;
                source.enabled = MusicEnabled;
                source.clip = Music.Tracks[i];
            }
            // Only the last layer assigned in the loop is set to loop. With five tracks that is
            // layer 3, the one StartGameMusic schedules last.
            source.loop = true;

            for (int i = 0; i < Music.SlowTracks.Length; i++)
            {
                source = slowMusicSources[i];
                source.spatialBlend = 0f;
                source.playOnAwake = false;
                source.enabled = MusicEnabled;
                source.clip = Music.SlowTracks[i];
            }
            // Likewise, only the last slow layer assigned is set to loop.
            source.loop = true;
        }

        /// <summary>
        /// Starts the intro at zero volume and waits two seconds. It then adds a tenth of the frame
        /// time each frame, so the fade to full volume takes about ten seconds at any frame rate.
        /// </summary>
        private IEnumerator StartMenuMusic()
        {
            musicSource.clip = Music.Intro;
            musicSource.loop = true;
            musicSource.Play();
            musicSource.volume = 0f;

            yield return new WaitForSeconds(2);

            while (musicSource.volume < 1)
            {
                musicSource.volume += Time.deltaTime / 10;
                yield return 0;
            }
        }

        /// <summary>
        /// Chains the four layers back to back. The first starts after one second and each later
        /// one after the previous delay plus the previous clip's length. With clips of 30 and 40
        /// seconds, the first three start at 1, 31 and 71 seconds.
        /// </summary>
        private void StartGameMusic()
        {
            if (!MusicEnabled)
            {
                return;
            }

            float time = 1;
            musicSource.Stop();
            for (int i = 0; i < musicSources.Length; i++)
            {
                var source = musicSources[i];
                source.PlayDelayed(time);
                time += source.clip.length;
            }
        }

        /// <summary>
        /// Restarts the menu intro from the beginning and stops every gameplay layer, including any
        /// not yet started.
        /// </summary>
        private void ReturnToMenuMusic()
        {
            if (!MusicEnabled)
            {
                return;
            }

            musicSource.Play();
            foreach (var audioSource in musicSources)
            {
                audioSource.Stop();
            }
        }

        private void InstanceOnOnStateChange(GameStateType before, GameStateType after)
        {
            // A return to play from RevivingGameplay is skipped, so a revive keeps the layers
            // already playing instead of restarting the chain.
            if (before != GameStateType.RevivingGameplay
                && after == GameStateType.PlayingGameplay)
            {
                StartGameMusic();
            }

            if (after == GameStateType.FinishingGameplay)
            {
                if (GamePlayer != null)
                {
                    StopCoroutine(GamePlayer);
                }

                ReturnToMenuMusic();
            }
        }

        /// <summary>
        /// Each HUD method checks that the HUD asset has loaded before asking PlaySound for its
        /// clip.
        /// </summary>
        public void PlayWindowSlide()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Window_Slide);
            }
        }

        public void PlayRevive()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Revive);
            }
        }

        public void PlayReady()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Ready);
            }
        }

        public void PlayFail()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Fail, 4);
            }
        }

        public void PlayRoundStart()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_RoundStart);
            }
        }

        public void PlayExpBoostBuy()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_EXP_Boost);
            }
        }

        public void PlayShopCustomization(bool b)
        {
            if (HudSounds != null)
            {
                PlaySound(b ? HudSounds.HUD_Customization_Open : HudSounds.HUD_Customization_Close);
            }
        }

        /// <summary>
        /// The one gate for effects. PlayOneShot lets several clips overlap on the main source, and
        /// volume scales each clip; PlayFail passes 4 and PlayRising 3.
        /// </summary>
        void PlaySound(AudioClip clip, float volume = 1)
        {
            if (mainSource.enabled)
            {
                mainSource.PlayOneShot(clip, volume);
            }
        }

        /// <summary>
        /// Random.Range with ints excludes its upper bound, so any index from 0 to Length - 1 can
        /// come up.
        /// </summary>
        public void PlayCheers()
        {
            var index = Random.Range(0, BackgroundSounds.Cheers.Length);
            var clip = BackgroundSounds.Cheers[index];
            PlaySound(clip, .7f);
        }

        public void PlayGrass()
        {
            var index = Random.Range(0, KickSounds.Grass.Length);
            var clip = KickSounds.Grass[index];
            PlaySound(clip, 0.2f);
        }

        public void PlayFoley(bool down)
        {
            PlaySound(down ? KickSounds.GrassDown : KickSounds.GrassUp, 0.8f);
        }

        /// <summary>
        /// The index is clamped into the array. With four clips, i = 7 plays clip 3 and i = -1
        /// plays clip 0.
        /// </summary>
        public void PlayRising(int i)
        {
            PlaySound(HudSounds.HUD_PerfectRising[Mathf.Clamp(i, 0, HudSounds.HUD_PerfectRising.Length - 1)], 3);
        }

        /// <summary>
        /// Name of the trick that made the last kick sound. It is used to silence every second kick
        /// of a repeated balance trick.
        /// </summary>
        private string lastTrick;
        /// <summary>
        /// Matched by exact, case-sensitive name through Contains.
        /// </summary>
        private readonly string[] balanceTricks = new string[] { "HeelCatch_R", "Chest_stalls", "StalL", "StalR", "neck", "heel_ballance", "heel_ballanceMirror" };

        /// <summary>
        /// Chooses a clip set and volume from the current animation's type when a kick happens,
        /// then plays a random clip from the set. Errors are logged for a missing controller or
        /// state.
        /// </summary>
        public void PlayKick(TricksController tricksController)
        {
            if (tricksController == null)
            {
                Debug.LogError("tricksController nulll");
                return;
            }

            if (tricksController.CurrentState == null)
            {
                Debug.LogError("CurrentState nulll");
                return;
            }

            var anim = tricksController.CurrentState;
            AudioClip[] clips;


            if (KickSounds == null)
            {
                return;
            }

            // Balance catches scale this down below; every other set uses kickVolume as is.
            float volume = kickVolume;
            switch (anim.type)
            {
                case TricksController.AnimationType.Trick:
                case TricksController.AnimationType.TricksHigh:

                    var name = anim.name;
                    if (balanceTricks.Contains(name))
                    {
                        // This trace shows the alternation. A first kick on "StalL" plays a catch
                        // and stores "StalL". The next kick on "StalL" is silent and clears the
                        // name, and the one after plays again.
                        if (lastTrick == name)
                        {
                            lastTrick = string.Empty;
                            return;
                        }

                        clips = KickSounds.Catch;

                        volume = volume * 0.4f;
                    }
                    else
                    {
                        // Other tricks also store their name, so a later balance trick with a
                        // different name always sounds.
                        clips = KickSounds.Knee;
                    }

                    lastTrick = name;

                    break;

                // Head kicks leave lastTrick unchanged.
                case TricksController.AnimationType.TricksHead:

                    clips = KickSounds.Head;
                    break;

                case TricksController.AnimationType.Unknown:
                case TricksController.AnimationType.IdleToKicking:
                default:

                    // Foot and any unlisted type reset the alternation, so the next balance trick
                    // sounds.
                    lastTrick = string.Empty;
                    clips = KickSounds.Foot;
                    break;
            }

            var randomIndex = UnityEngine.Random.Range(0, clips.Length);
            if (mainSource.enabled)
            {
                mainSource.PlayOneShot(clips[randomIndex], volume);
            }
        }

        /// <summary>
        /// Hooks each kick of this controller to PlayKick. The leg and state arguments are ignored,
        /// and the controller's CurrentState is read when the kick fires.
        /// </summary>
        public void RegisterTricksController(TricksController tricksController)
        {
            tricksController.KickContext.onKick += (leg, state) =>
            {
                PlayKick(tricksController);
            };
        }

        /// <summary>
        /// Maps a button type to its HUD clip. CameraRecord, CammeraShutter, Confirm, Cancel and
        /// SlideScroll have their own clips, and every other type falls back to the generic click.
        /// The clip plays at volume 1, only while sound is on.
        /// </summary>
        public void OnButtonClick(ButtonClickSound.ButtonSoundType type)
        {
            if (HudSounds == null)
            {
                return;
            }

            AudioClip clip;

            switch (type)
            {
                case ButtonClickSound.ButtonSoundType.CameraRecord:
                    clip = HudSounds.HUD_Camera_Record;
                    break;
                case ButtonClickSound.ButtonSoundType.CammeraShutter:
                    clip = HudSounds.HUD_Camera_Shutter;
                    break;
                case ButtonClickSound.ButtonSoundType.Confirm:
                    clip = HudSounds.HUD_Navigation_Confirm;
                    break;
                case ButtonClickSound.ButtonSoundType.Cancel:
                    clip = HudSounds.HUD_Navigation_Cancel;
                    break;
                case ButtonClickSound.ButtonSoundType.SlideScroll:
                    clip = HudSounds.HUD_Navigation_Side_Scroll;
                    break;
                default:
                    clip = HudSounds.HUD_Navigation_Click;
                    break;
            }

            if (mainSource.enabled)
            {
                mainSource.PlayOneShot(clip);
            }
        }

        public void PlayCombo()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Combo);
            }
        }

        /// <summary>
        /// Picks the clip from the sign and size of the change: -5 spends, 0 to 2 collect, and 3 or
        /// more, such as 5, collects many.
        /// </summary>
        public void PlayCoins(int change)
        {
            if (change < 0)
            {
                PlaySound(HudSounds.HUD_Coin_Spend);
            }
            else if (change < 3)
            {
                PlaySound(HudSounds.HUD_Coin_Collect);
            }
            else
            {
                PlaySound(HudSounds.HUD_Coin_Collect_Many);
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// Stops both slow layers, then fades the gameplay layers back up through TurnOnMusic.
        /// Nothing happens while music is off.
        /// </summary>
        public void ExitFocus()
        {
            if (!MusicEnabled)
            {
                return;
            }

            for (int i = 0; i < slowMusicSources.Length; i++)
            {
                slowMusicSources[i].Stop();
            }

            StartCoroutine(TurnOnMusic());
        }

        /// <summary>
        /// The gameplay layers' volume rises by frame time over a one-second duration.
        /// </summary>
        IEnumerator TurnOnMusic()
        {
            // The layers fade back in over a second while the second slow layer fades out.
            float volume = 0;
            {
                var duration = 1f;
                while (volume < 1)
                {
                    volume += Time.deltaTime / duration;
                    for (int i = 0; i < musicSources.Length; i++)
                    {
                        musicSources[i].volume = volume;
                    }
                    slowMusicSources[1].volume = (1 - volume);
                    yield return 0;
                }
            }

            // The loop's last step can pass 1, so the volumes are set to exactly 1. The second
            // slow layer is then stopped and given back volume 1 for the next EnterFocus.
            for (int i = 0; i < musicSources.Length; i++)
            {
                musicSources[i].volume = 1;
            }
            slowMusicSources[1].Stop();
            slowMusicSources[1].volume = 1;
        }

        /// <summary>
        /// Mutes the four gameplay layers without stopping them, so ExitFocus can fade them back
        /// in. It then starts both slow layers from the start of their clips.
        /// </summary>
        public void EnterFocus()
        {
            if (!MusicEnabled)
            {
                return;
            }

            for (int i = 0; i < musicSources.Length; i++)
            {
                musicSources[i].volume = 0;
            }

            for (int i = 0; i < slowMusicSources.Length; i++)
            {
                var source = slowMusicSources[i];
                // Only the first slow layer is given a volume here. The second keeps whatever it
                // had, which is 1 after a TurnOnMusic.
                if (i == 0)
                {
                    source.volume = 12;
                }
                source.Play();
            }
        }

        public void PlayFailed_Trick()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Failed_Trick);
            }
        }

        public void PlayProgress_Bar()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Progress_Bar);
            }
        }

        public void PlayScore_Counting()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Score_Counting);
            }
        }

        public void PlayUnlock_Generic()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Unlock_Generic);
            }
        }

        public void PlayLevel_Up()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Level_Up);
            }
        }

        public void PlayUnlock_Acheivement()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Unlock_Acheivement);
            }
        }

        public void PlayBuy()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_Buy);
            }
        }

        public void PlayEnergy_Used()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_EnergyUsed);
            }
        }

        public void PlayEnergy_Depleted()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_EnergyDepleted);
            }
        }

        public void PlayEnergy_Refill()
        {
            if (HudSounds != null)
            {
                PlaySound(HudSounds.HUD_EnergyUsed);
            }
        }
    }
}
