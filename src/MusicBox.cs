/*
 * Plays background music from two track groups, one for the meta game and one for gameplay, and
 * exposes static one-shot sounds. Each group picks a random track not yet played, loads it from
 * Resources and unloads it before loading the next. Start subscribes to game-mode events and
 * starts playback only when both groups have tracks. A mode switch stops the running coroutines,
 * unloads the old group's clip, plays the other group's preloaded clip and starts loading the next
 * clip of the group just left.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicBox : MonoBehaviour
{
    public static MusicBox instance;

    [System.Serializable]
    public class GroupsTracks
    {
        /// <summary>
        /// Indices of tracks not yet picked in this round; the list is refilled with 0..n-1 when
        /// empty, so each track plays once per round in random order.
        /// </summary>
        public List<int> listNotPlayedTracks;
        public AudioObject[] tracks;

        AudioObject nextTrack;

        public void Init()
        {
            ResetListPlayedTracks();
        }

        private void ResetListPlayedTracks()
        {
            var range = Enumerable.Range(0, tracks.Length);
            listNotPlayedTracks = range.ToList();
        }

        public AudioClip GetLoadedTrack()
        {
            return nextTrack.Clip;
        }

        public IEnumerator LoadNextTrackAsync(MonoBehaviour mainScript)
        {
            if (listNotPlayedTracks.Count == 0)
            {
                ResetListPlayedTracks();
            }

            // Random.Range with ints excludes the upper bound, so the index is always valid for
            // the list.
            int randomIndex = Random.Range(0, listNotPlayedTracks.Count);
            int indexTargetTrack = listNotPlayedTracks[randomIndex];
            // Removes by value; the indices are unique, so only the picked one goes.
            listNotPlayedTracks.Remove(indexTargetTrack);

            nextTrack = tracks[indexTargetTrack];
            yield return mainScript.StartCoroutine(nextTrack.LoadAsync());
        }

        public void UnloadAsset()
        {
            nextTrack.UnloadAsset();
        }
    }

    [System.Serializable]
    public class AudioObject
    {
        public string pathToFile;
        public AudioClip clip;

        public AudioClip Clip
        {
            get
            {
                return clip;
            }
        }

        public IEnumerator LoadAsync()
        {
            ResourceRequest request = Resources.LoadAsync<AudioClip>(pathToFile);
            yield return request;
            // Null when nothing at the path loads as an AudioClip.
            clip = request.asset as AudioClip;
        }

        public void UnloadAsset()
        {
            Resources.UnloadAsset(clip);
        }
    }

    public GroupsTracks gamePlayMusic;
    public GroupsTracks metaGameMusic;

    public AudioSource audioPlayer;

    [SerializeField]
    private AudioSource audioClick;

    [SerializeField]
    public AudioSource audioSell;

    [SerializeField]
    public AudioSource  audioUp;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        // With either group empty, nothing is subscribed and no music plays.
        if (gamePlayMusic.tracks.Length > 0 && metaGameMusic.tracks.Length > 0)
        {

            audioPlayer = GetComponent<AudioSource>();

            gamePlayMusic.Init();
            metaGameMusic.Init();

            GamePlayManager.instance.OnEnterToMetaGame += OnEnterToMetaGame;
            GamePlayManager.instance.OnGameEnded += OnGameEnded;
            GamePlayManager.instance.OnGameStarting += OnGameStarted;

            // Preloads the first battle track so the switch to play plays at once, and has its track
            // even when it comes while the first base track still loads; then waits for that base
            // track so playback can begin (the next base track loads on the switch).
            StartCoroutine(gamePlayMusic.LoadNextTrackAsync(this));

            yield return StartCoroutine(metaGameMusic.LoadNextTrackAsync(this));
            PlayClip(metaGameMusic.GetLoadedTrack());
        }
    }



    void OnEnterToMetaGame()
    {
        instance.audioPlayer.UnPause();
        // Stops the end-of-track wait and any pending loads, so they cannot change the track after
        // the switch.
        StopAllCoroutines();

        gamePlayMusic.UnloadAsset();

        PlayNextMetaGameTrack();

        // Preloads the next battle track for the next game start.
        StartCoroutine(gamePlayMusic.LoadNextTrackAsync(this));

        instance.audioPlayer.UnPause();
    }

    void OnGameEnded()
    {

    }

    void OnGameStarted()
    {
        StopAllCoroutines();

        metaGameMusic.UnloadAsset();

        PlayNextGamePlayTrack();

       StartCoroutine(metaGameMusic.LoadNextTrackAsync(this));
    }

    void PlayClip(AudioClip clip)
    {
        // A clip that is already assigned is neither restarted nor given a second end-of-track
        // wait.
        if (clip == audioPlayer.clip)
        {
            return;
        }
        else
        {
            audioPlayer.clip = clip;
            audioPlayer.Play();
            // The next track follows when this one ends; a mode switch stops the wait with the
            // other coroutines. A clip whose load was stopped is null and has no end.
            if (clip != null)
            {
                StartCoroutine(ProgramWaitEndTrack(clip.length));
            }
        }
    }

    void PlayNextGamePlayTrack()
    {
        PlayClip(gamePlayMusic.GetLoadedTrack());
    }

    void PlayNextMetaGameTrack()
    {
        PlayClip(metaGameMusic.GetLoadedTrack());
    }

    /// <summary>
    /// These static helpers depend on the instance set in Awake.
    /// </summary>
    public static void PlaySoundClick()
    {
        instance.audioClick.Play();
   
    }

    public static void PlaySoundSell()
    {
        instance.audioSell.Play();
   
    }

    public static void PlaySoundUp()
    {
        instance.audioUp.Play();

    }
    IEnumerator OnTrackEnded()
    {
        // The group is chosen by the mode at the moment the track ends.
        if(GamePlayManager.instance.IsMetaGame)
        {
            // Releases the finished clip before loading its successor.
            metaGameMusic.UnloadAsset();
            yield return StartCoroutine(metaGameMusic.LoadNextTrackAsync(this));
            PlayNextMetaGameTrack();
        }
        else
        {
            gamePlayMusic.UnloadAsset();
            yield return StartCoroutine(gamePlayMusic.LoadNextTrackAsync(this));
            PlayNextGamePlayTrack();
        }
    }
    IEnumerator ProgramWaitEndTrack(float time)
    {
        yield return new WaitForSeconds(time);
        StartCoroutine(OnTrackEnded());
    }
}
