/*
 * Plays background music and short sound effects through AudioSource components added to this
 * singleton's game object: one looping source for music and a fixed pool of effect sources. Static
 * tables map each SoundEffect and MusicTheme to Resources paths, and clips are loaded with
 * Resources.Load at play time, optionally kept in a per-effect cache. PlayEffect returns an
 * SFXToken tied to the pooled source it used, so the caller can make that sound loop and later
 * stop it. Init must run before any playback or volume call, because it creates every source those
 * methods touch.
 */
using PokerKO.Entertainment.Environment;
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Handle on one pooled effect source that remembers which clip was assigned when the effect
/// started; since pool sources are reused, the remembered clip lets Release tell whether the source
/// still plays this effect.
/// </summary>
public sealed class SFXToken
{
    private readonly AudioSource _audioSource;
    private readonly AudioClip _clip;

    public SFXToken(AudioSource audioSource)
    {
        this._audioSource = audioSource;
        // Captured now so Release can later detect that the source has been given another clip.
        this._clip = audioSource.clip;
    }

    /// <summary>
    /// Reads the clip the source holds at call time, not the captured one.
    /// </summary>
    public float ClipDuration { get { return this._audioSource.clip.length; } }

    /// <summary>
    /// Makes the effect repeat until Release; a looping source keeps reporting isPlaying, so it
    /// stays out of the free pool meanwhile.
    /// </summary>
    public void Hold()
    {
        // Unity's overloaded equality also treats a destroyed source as null.
        if (null == this._audioSource)
        {
            return;
        }

        this._audioSource.loop = true;
    }

    public void Release()
    {
        // If the source has been reused for a different clip, it is left alone so the other effect
        // is not cut off.
        if (null == this._audioSource || this._audioSource.clip != this._clip)
        {
            return;
        }

        this._audioSource.loop = false;
        this._audioSource.Stop();
    }
}

public sealed class SoundManager : SyroLio.Core.MonoSingleton<SoundManager>
{
    /// <summary>
    /// Number of effect sources created in Init, so at most this many effects sound at once;
    /// further requests are dropped by PlayEffect.
    /// </summary>
    private const int SFX_POOL_SIZE = 10;
    /// <summary>
    /// Each effect maps to one or more Resources paths, and PlayEffect picks one of them at random.
    /// </summary>
    private static Dictionary<SoundEffect, string[]> _typeToUrl; 
    private static Dictionary<MusicTheme, string> _musicThemeToUrl;
    private static Dictionary<string, SoundEffect> _raceAndTowerTypeMap;
    private static Dictionary<string, SoundEffect> _raceAndBuildTypeMap;
    private static Dictionary<SoundEffect, string[]> _multipleEffects;

    private AudioSource _musicAudioSource;
    /// <summary>
    /// Filled by Init; PlayEffect takes the first entry that is not playing.
    /// </summary>
    private readonly List<AudioSource> _effectSoundPool;

    private bool _backgroundMusicEnabled = true;
    private bool _soundEffectEnabled = true;
    /// <summary>
    /// Remembered so that re-enabling music can restart the last theme.
    /// </summary>
    private MusicTheme _currentMusicTheme;
    private float _effectsVolume = 1f;
    private float _musicVolume = 1f;
    /// <summary>
    /// Clips kept between plays when PlayEffect is called with storeEffect; entries leave only
    /// through ReleaseEffect.
    /// </summary>
    private Dictionary<SoundEffect, AudioClip> _loadedClipsDictionary = new Dictionary<SoundEffect, AudioClip>();

    /// <summary>
    /// Fills the path tables once for the type. Every effect here has a single path, so the random
    /// pick in PlayEffect always lands on index 0; an effect with no entry makes PlayEffect throw
    /// KeyNotFoundException.
    /// </summary>
    static SoundManager()
    {
        _typeToUrl = new Dictionary<SoundEffect, string[]>();
        _typeToUrl.Add(SoundEffect.DailyBonusEnter, new[] { "Effects/roulette_enter" });
        _typeToUrl.Add(SoundEffect.DailyBonusSpin, new[] { "Effects/spin_full_animation" });
        _typeToUrl.Add(SoundEffect.DailyBonusSpinStart, new[] { "Effects/spin_start" });
        _typeToUrl.Add(SoundEffect.DailyBonusSpinLoop, new[] { "Effects/spin_loop" });
        _typeToUrl.Add(SoundEffect.DailyBonusSpinStop, new[] { "Effects/spin_stop" });
        _typeToUrl.Add(SoundEffect.DailyBonusSpinFinished, new[] { "Effects/roulette_melody_win" });
        _typeToUrl.Add(SoundEffect.DailyBonusTextAppearing, new[] { "Effects/flash_appear" });
        _typeToUrl.Add(SoundEffect.DailyBonusCounter, new[] { "Effects/point_loop" });
        _typeToUrl.Add(SoundEffect.PerfectWin, new[] { "Effects/perfect_win" });
        _typeToUrl.Add(SoundEffect.NiceHand, new[] { "Effects/nice_hand_xp hand" });
        _typeToUrl.Add(SoundEffect.StoreItemClick, new[] { "Effects/shop_click" });
        _typeToUrl.Add(SoundEffect.TournamentListScrolling, new[] { "Effects/tournament_list" });
        _typeToUrl.Add(SoundEffect.RemainingCardsPanel, new[] { "Effects/pop_up" });
        _typeToUrl.Add(SoundEffect.HourlyBonusAvailable, new[] { "Effects/bonus_app" });
        _typeToUrl.Add(SoundEffect.HourlyBonusCollectInProgress, new[] { "Effects/bonus_get" });
        _typeToUrl.Add(SoundEffect.BuyingChips, new[] { "Effects/buy" });
        _typeToUrl.Add(SoundEffect.LevelUp, new[] { "Effects/new_level" });
        _typeToUrl.Add(SoundEffect.HandWon, new[] { "Effects/line_win" });
        _typeToUrl.Add(SoundEffect.HandLost, new[] { "Effects/line_lose" });
        _typeToUrl.Add(SoundEffect.GameWon, new[] { "Effects/total_win" });
        _typeToUrl.Add(SoundEffect.GameLost, new[] { "Effects/total_lose" });
        _typeToUrl.Add(SoundEffect.LowTimeWarning, new[] { "Effects/low_time" });
        _typeToUrl.Add(SoundEffect.CardRevealing, new[] { "Effects/cards_show_down" });
        _typeToUrl.Add(SoundEffect.DeckCardsReceived, new[] { "Effects/card_take" });
        _typeToUrl.Add(SoundEffect.BetChipsFlying, new[] { "Effects/chips_bet" });
        _typeToUrl.Add(SoundEffect.PlayerCardPut, new[] { "Effects/card_put" });
        _typeToUrl.Add(SoundEffect.OpponentCardPut, new[] { "Effects/card_opponent" });
        _typeToUrl.Add(SoundEffect.TournamentWon, new[] { "Effects/tournament_win" });
        _typeToUrl.Add(SoundEffect.TournamentLost, new[] { "Effects/tournament_lose" });
        _typeToUrl.Add(SoundEffect.TournamentNextRound, new[] { "Effects/tournament_next_stage" });
        _typeToUrl.Add(SoundEffect.WrongHandWarning, new[] { "Effects/error" });
        _typeToUrl.Add(SoundEffect.CollectCoinBurst, new[] { "Effects/collect(3)" });
        _typeToUrl.Add(SoundEffect.WindowOpenClosed, new[] { "Effects/window" });
        _typeToUrl.Add(SoundEffect.ButtonTap, new[] { "Effects/tap" });
        _typeToUrl.Add(SoundEffect.JokerUsed, new[] { "Effects/joker_use" });
        _typeToUrl.Add(SoundEffect.CheckedBet, new[] { "Effects/check" });
        _typeToUrl.Add(SoundEffect.RingEquipped, new[] { "Effects/ring_use" });
        _typeToUrl.Add(SoundEffect.ExperienceBar, new[] { "Effects/exp_count" });
        _typeToUrl.Add(SoundEffect.LevelUpWithTournament, new[] { "Effects/new_tournament" });
        _typeToUrl.Add(SoundEffect.ChallengeReceived, new[] { "Effects/challenge" });
        _typeToUrl.Add(SoundEffect.ChipsMovedToGeneralPool, new[] { "Effects/chips_move" });
        _typeToUrl.Add(SoundEffect.InitialCardDealing, new[] { "Effects/card_move" });
        _typeToUrl.Add(SoundEffect.FriendEnterGame, new[] { "Effects/friend_enter" });

        _typeToUrl.Add(SoundEffect.RomeCasinoInfo, new[] { "Effects/Tournament/location_1" });
        _typeToUrl.Add(SoundEffect.GoldenDragonCasinoInfo, new[] { "Effects/Tournament/location_2" });
        _typeToUrl.Add(SoundEffect.ArabicaPalaceCasinoInfo, new[] { "Effects/Tournament/location_3" });
        _typeToUrl.Add(SoundEffect.RedZarCasinoInfo, new[] { "Effects/Tournament/location_4" });
        _typeToUrl.Add(SoundEffect.PyramidsCasinoInfo, new[] { "Effects/Tournament/location_5" });
        _typeToUrl.Add(SoundEffect.TotemSpiritCasinoInfo, new[] { "Effects/Tournament/location_6" });
        _typeToUrl.Add(SoundEffect.CarribeanResortCasinoInfo, new[] { "Effects/Tournament/location_7" });

        // Only Menu and Game have paths, so PlayMusic with any other theme throws
        // KeyNotFoundException.
        _musicThemeToUrl = new Dictionary<MusicTheme, string>();
        _musicThemeToUrl.Add(MusicTheme.Menu, "Sounds/Music/Menu_Loop_V1");
        _musicThemeToUrl.Add(MusicTheme.Game, "Sounds/Music/GamePlayTheme_1");
    }

    /// <summary>
    /// The pool list is created here; its sources are added in Init.
    /// </summary>
    public SoundManager()
    {
        this._effectSoundPool = new List<AudioSource>();
    }

    public bool IsBackgroundMusicEnabled
    {
        get { return _backgroundMusicEnabled; }
        // Enabling restarts the remembered theme from the beginning through PlayMusic; disabling
        // stops and unloads the current clip.
        set
        {
            _backgroundMusicEnabled = value;
            if (_backgroundMusicEnabled)
            {
                // Must come after the assignment above, because PlayMusic does nothing while music
                // is disabled.
                PlayMusic(_currentMusicTheme);
            }
            else
            {
                StopMusic();
            }
        }
    }

    public bool IsSoundEffectEnabled
    {
        get { return _soundEffectEnabled; }
        // Only gates new requests in PlayEffect; effects already playing keep sounding.
        set 
        { 
            _soundEffectEnabled = value; 
        }
    }

    public float MusicVolume
    {
        get { return _musicVolume; }
    }

    public float EffectsVolume
    {
        get { return _effectsVolume; }
    }

    /// <summary>
    /// The stored value and the live source are updated together; the source exists only after
    /// Init.
    /// </summary>
    public void ChangeMusicVolume(float volume)
    {
        _musicVolume = volume;
        _musicAudioSource.volume = volume;
    }

    /// <summary>
    /// Applied to every pooled source, playing or idle; new sources start at Unity's default volume
    /// of 1, which matches the initial _effectsVolume.
    /// </summary>
    public void ChangeEffectsVolume(float volume)
    {
        _effectsVolume = volume;
        for (int i = 0; i < _effectSoundPool.Count; i++)
        {
            _effectSoundPool[i].volume = volume;
        }
    }

    protected override void Init()
    {
        _musicAudioSource = gameObject.AddComponent<AudioSource>();
        // Music repeats until stopped, and playOnAwake is off so nothing starts before PlayMusic
        // assigns a clip.
        _musicAudioSource.loop = true;
        _musicAudioSource.playOnAwake = false;

        for (int i = 0; i < SFX_POOL_SIZE; i++)
        {
            AudioSource soundEffectAudioSource = gameObject.AddComponent<AudioSource>();
            // Effects play once unless an SFXToken's Hold turns looping on.
            soundEffectAudioSource.loop = false;
            _effectSoundPool.Add(soundEffectAudioSource);
        }
    }

    public void StopMusic()
    {
        // Skipped when no music clip has been assigned yet.
        if (_musicAudioSource.clip != null)
        {
            _musicAudioSource.Stop();
            // Frees the clip's memory; PlayMusic loads a clip again from Resources when music is
            // next played.
            Resources.UnloadAsset(_musicAudioSource.clip);
        }
    }

    public void PauseMusic()
    {
        if(_musicAudioSource.clip != null)
        {
            _musicAudioSource.Pause();
        }
    }

    public void ContinueMusic()
    {
        if (_musicAudioSource.clip != null)
        {
            _musicAudioSource.Play();
        }
    }

    /// <summary>
    /// Does nothing while music is disabled, and in that case the theme is not remembered either.
    /// </summary>
    public void PlayMusic(MusicTheme theme)
    {
        if (IsBackgroundMusicEnabled)
        {
            if (_musicAudioSource.clip != null)
            {
                // The previous clip is unloaded before the new one is loaded, so the old theme
                // does not stay in memory alongside the new one.
                Resources.UnloadAsset(_musicAudioSource.clip);
            }

            // The as cast yields null if the path does not hold an AudioClip.
            _musicAudioSource.clip = Resources.Load(_musicThemeToUrl[theme]) as AudioClip;
            _musicAudioSource.Play();
            _currentMusicTheme = theme;
        }
    }

    /// <summary>
    /// Only drops the cached reference; it neither stops sources using the clip nor unloads it.
    /// </summary>
    public void ReleaseEffect(SoundEffect effect)
    {
        if (this._loadedClipsDictionary.ContainsKey(effect))
        {
            this._loadedClipsDictionary.Remove(effect);
        }
    }

    public SFXToken PlayEffect(SoundEffect effect, bool storeEffect = false)
    {
        // A zero delay makes the other overload start the source at once.
        return this.PlayEffect(effect, 0f, storeEffect);
    }

    /// <summary>
    /// Returns null when effects are disabled or every pooled source is busy, so callers must check
    /// the token before using it.
    /// </summary>
    public SFXToken PlayEffect(SoundEffect effect, float delay, bool storeEffect = false)
    {
        if (IsSoundEffectEnabled)
        {
            for (int i = 0; i < _effectSoundPool.Count; i++)
            {
                if (!_effectSoundPool[i].isPlaying)
                {
                    var audioSource = _effectSoundPool[i];
                    AudioClip clip;
                    // Leaves clip null when the effect has not been cached.
                    _loadedClipsDictionary.TryGetValue(effect, out clip);

                    if (null == clip)
                    {
                        // Random.Range with int bounds excludes the upper bound, giving an index
                        // from 0 to Length - 1; for example, two paths would give 0 or 1.
                        audioSource.clip = Resources.Load(_typeToUrl[effect][UnityEngine.Random.Range(0, _typeToUrl[effect].Length)]) as AudioClip;
                        if (storeEffect)
                        {
                            // Cached only on this uncached path, so later calls skip
                            // Resources.Load until ReleaseEffect removes the entry.
                            _loadedClipsDictionary.Add(effect, audioSource.clip);
                        }
                    }
                    else
                    {
                        audioSource.clip = clip;
                    }

                    // A positive delay defers the start through PlayDelayed; zero or a negative
                    // value plays immediately.
                    if (delay > 0f)
                    {
                        audioSource.PlayDelayed(delay);
                    }
                    else
                    {
                        audioSource.Play();
                    }

                    return new SFXToken(audioSource);
                }
            }

            // Reached only when every pooled source is playing; the request is dropped.
            MonoLog.Log(MonoLogChannel.Sound, string.Format("Effect {0} was skipped because not free slots found", effect));
        }

        return null;
    }
}
