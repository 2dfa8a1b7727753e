/*
 * A singleton that plays sound effects and background music from clips loaded through Resources.
 * All playback happens on one persistent "_SoundObj" GameObject that also carries the
 * AudioListener. Clips are cached by asset path. A looping sound gets one AudioSource per path in
 * loopSources. One-shot sounds reuse finished AudioSources kept in a queue per path. The current
 * background music path survives ClearLoopsAndStoped and Clear. SoundEnable gates effects and
 * Warm, and BkMusicEnabled gates music. While music is off, PlayBkMusic only records the path, so
 * turning music on later starts it.
 */
using ZenmeRa.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Volume used for every background music loop.
        /// </summary>
        private const float DefaultLoopVolume = 0.6f;

        /// <summary>
        /// Pairs an asset path with the looping AudioSource it adds to the shared object. Release
        /// stops that source and destroys only that component.
        /// </summary>
        private class LoopSoundEntity
        {
            public string name;
            private AudioSource source; //embeded AudioSource

            public LoopSoundEntity()
            {
            }

            /// <summary>
            /// Sets name even on failure. When the clip is not ready it returns false without
            /// adding a source, so PlayInternal does not store the entity.
            /// </summary>
            public bool Load(GameObject audioGo, string source, float volume, AudioClip audioClip)
            {
                name = source;
                if (!audioClip.isReadyToPlay)
                {
                    Logger.LogWarning("clip is not ready to play: " + source);
                    return false;
                }

                this.source = audioGo.AddComponent<AudioSource>();
                this.source.volume = volume;
                this.source.loop = true;
                this.source.clip = audioClip;
                this.source.Play();

                return true;
            }

            public void Release()
            {
                if (source != null)
                {
                    source.Stop();
                    Destroy(source);
                    source = null;
                }
            }
        }

        /// <summary>
        /// Every AudioSource is added to this object. It stays null until SharedInstance is first
        /// read, and is null again after Shutdown.
        /// </summary>
        protected static GameObject audioGo; // a game obj used to hold AudioSource compos

        /// <summary>
        /// Both flags start false, so nothing plays until SoundEnable or BkMusicEnabled is set to
        /// true.
        /// </summary>
        private bool enable = false;
        private bool bkMusicEnabled = false;
        /// <summary>
        /// Holds the asset path of the background music, not a clip. Clear and ClearLoopsAndStoped
        /// use it to decide what to keep.
        /// </summary>
        private string curBkMusic;

        //saved audios: are being used
        private Dictionary<string, LoopSoundEntity> loopSources = new Dictionary<string, LoopSoundEntity>();
        //saved audios: not being used
        private Dictionary<string, Queue<AudioSource>> sources = new Dictionary<string, Queue<AudioSource>>();

        /// <summary>
        /// Filled by Register and emptied by UnRegister and Clear. Each entry maps an asset path to
        /// its loaded clip.
        /// </summary>
        private Dictionary<string, AudioClip> allAudioclips = new Dictionary<string, AudioClip>();

        private static SoundManager instance;

        /// <summary>
        /// The constructor is private; the only instance comes from AddComponent inside
        /// SharedInstance.
        /// </summary>
        private SoundManager()
        {
        }

        //return SharedInstance    
        public static SoundManager SharedInstance
        {
            get
            {
                if (instance == null)
                {
                    audioGo = new GameObject("_SoundObj");
                    audioGo.AddComponent<AudioListener>();
                    instance = audioGo.AddComponent<SoundManager>();
                    // Keeps the object, its listener and all sources alive across scene loads.
                    DontDestroyOnLoad(audioGo);
                }
                return instance;
            }
        }

        public bool SoundEnable
        {
            get
            {
                return enable;
            }

            set
            {
                // Turning sound off destroys loops and one-shot sources, except the current
                // background music, and then forgets every per-id queue.
                if (value == enable)
                    return;
                enable = value;
                if (!enable)
                {                    
                    ClearLoopsAndStoped();
                    foreach (Queue<AudioSource> audios in sources.Values)
                        foreach (AudioSource obj in audios)
                            Destroy(obj);
                    sources.Clear();
                }

            }
        }

        public bool BkMusicEnabled
        {
            get
            {
                return bkMusicEnabled;
            }

            set
            {
                if (value == bkMusicEnabled)
                    return;
                bkMusicEnabled = value;
                if (!bkMusicEnabled)
                {
                    // Stops the loop but keeps curBkMusic. Turning music back on therefore
                    // restarts the same track at the line below.
                    StopLoop(curBkMusic);
                }
                else if (curBkMusic != null)
                {
                    // Calls PlayInternal directly, so music restarts even while SoundEnable is
                    // false.
                    PlayInternal(curBkMusic, true, DefaultLoopVolume, false);
                }
            }
        }

        public void Start()
        {
        }

        public void Shutdown()
        {
            // Clear keeps the music clip cached, and destroying audioGo then removes every
            // AudioSource attached to it.
            Clear();
            Destroy(audioGo);
            audioGo = null;
        }

        //Clear all registered sounds
        public void Clear()
        {
            // Unloads every cached clip except the current music's. That clip is put back into the
            // emptied cache so a playing track keeps its clip.
            ClearLoopsAndStoped();
            AudioClip curBkMusicClip = null;
            foreach (var audioResIdClipPair in allAudioclips)
            {
                if (audioResIdClipPair.Key.Equals(curBkMusic))
                    curBkMusicClip = audioResIdClipPair.Value;
                else
                    Resources.UnloadAsset(audioResIdClipPair.Value);
            }
            allAudioclips.Clear();
            if (curBkMusicClip != null)
                allAudioclips[curBkMusic] = curBkMusicClip;
        }

        //load a sound for later use
        private bool Register(string audioAssetPath)
        {
            // A path that is already cached returns true without loading again. The cast with "as"
            // yields null for a missing asset or one that is not an AudioClip.
            if (allAudioclips.ContainsKey(audioAssetPath))
                return true;
            var tmpTemplateAudio = Resources.Load(audioAssetPath) as AudioClip;
            if (null == tmpTemplateAudio)
            {
                Logger.LogWarning("sound is null: " + audioAssetPath);
                return false;
            }
            allAudioclips[audioAssetPath] = tmpTemplateAudio;
            return true;
        }

        public void UnRegister(AudioResMeta resMeta)
        {
            UnRegister(resMeta.Path);
        }

        public void UnRegister(string audioAssetPath)
        {
            if (allAudioclips.ContainsKey(audioAssetPath))
            {
                // A later play of the same path loads the clip again through Register.
                Resources.UnloadAsset(allAudioclips[audioAssetPath]);
                allAudioclips.Remove(audioAssetPath);
            }
        }

        /*预加载音效资源 */
        public void Warm(string name)
        {
            // While effects are off, Warm does not load anything.
            if (!enable)
                return;
            Register(name);
        }

        public void PlayBkMusic(AudioResMeta resMeta)
        {
            PlayBkMusic(resMeta.Path);
        }

        /// <summary>
        /// Example with music on and "a" playing: a call with "b" stops "a", starts "b" at 0.6 and
        /// records "b". Calling with "b" again, or with null, returns early. While music is off the
        /// path is stored as given, including null.
        /// </summary>
        private void PlayBkMusic(string nameRes)
        {
            if (!bkMusicEnabled)
            {
                curBkMusic = nameRes;
                return;
            }
            if (nameRes == curBkMusic || nameRes == null)
                return;
            if (curBkMusic != null)
            {
                StopBkMusic();
            }
            PlayInternal(nameRes, true, DefaultLoopVolume, false);
            curBkMusic = nameRes;
        }

        public void StopBkMusic()
        {
            if (curBkMusic != null)
            {
                StopLoop(curBkMusic);
                curBkMusic = null;
            }
        }

        /*播放音效 */
        //loop: true: 循环播放(stop时强制中断)   false: 普通播放
        public void Play(AudioResMeta resMeta, bool loop = false, bool interruptible = false, float volume = 1)
        {
            // The two Play overloads order their parameters differently: this one takes
            // interruptible before volume, the string one takes volume before interruptible.
            if (!enable)
                return;
            PlayInternal(resMeta.Path, loop, volume, interruptible);
        }

        public void Play(string res, bool loop = false, float volume = 1, bool interruptible = false)
        {
            if (!enable)
                return;
            PlayInternal(res, loop, volume, interruptible);
        }

        private void PlayInternal(string resId, bool loop, float volume, bool interruptible)
        {
            // Register loads on demand, so sounds play without a prior Warm.
            if (!Register(resId))
            {
                Logger.LogWarning("not registered audio: " + resId);
                return;
            }
            AudioClip audioClip = allAudioclips[resId];
            // An entry that compares equal to null is removed from the cache, so the next play
            // loads the clip again.
            if (audioClip == null)
            {
                UnRegister(resId);
                return;
            }

            if (loop)
            {
                // A second loop request for a path that is already looping is ignored, including
                // any new volume.
                if (!loopSources.ContainsKey(resId)) //ignore loop sound if playing now
                {
                    LoopSoundEntity entity = new LoopSoundEntity();
                    if (entity.Load(audioGo, resId, volume, audioClip))
                        loopSources[resId] = entity;
                }
            }
            else
            {
                Queue<AudioSource> res;
                sources.TryGetValue(resId, out res);
                if (res == null) //store segregately by sound resource ids
                {
                    res = new Queue<AudioSource>();
                    sources[resId] = res;
                }

                // Walks the queue from its oldest entry. Finished sources are dequeued; the last
                // one found is reused and earlier ones are destroyed. The walk stops at the first
                // source still playing. If interruptible is true that ends the call and nothing
                // new plays. Example: [done A, done B, playing C] destroys A, reuses B and leaves
                // C queued.
                AudioSource availableAudioSource = null;
                while (res.Count > 0)
                {
                    AudioSource obj = res.Peek();
                    if (obj.isPlaying)
                    {
                        if (interruptible)
                            return;
                        else
                            break;
                    }

                    if (availableAudioSource != null)
                    {
                        Destroy(availableAudioSource);
                    }

                    availableAudioSource = obj;
                    res.Dequeue();
                }

                //play sound using new AudioSource
                if (availableAudioSource == null)
                {
                    // A reused source already holds this path's clip, because each queue only
                    // holds sources created for its own path.
                    availableAudioSource = audioGo.AddComponent<AudioSource>();
                    availableAudioSource.clip = audioClip;
                }

                availableAudioSource.volume = volume;
                availableAudioSource.Play();
                // New and reused sources both go to the tail of the queue, so the oldest starts
                // stay at the head for the next walk.
                res.Enqueue(availableAudioSource);
            }
        }

        //test if there is a sound resource with given resId
        private bool HasSound(string resId)
        {
            // Returns true while any source for the id is queued, whether it is finished or still
            // playing.
            Queue<AudioSource> res;
            sources.TryGetValue(resId, out res);
            if (res == null)
                return false;

            return res.Count > 0;
        }

        //Stop loop playing sound
        public void StopLoop(AudioResMeta resMeta)
        {
            StopLoop(resMeta.Path);
        }

        private void StopLoop(string resId)
        {
            // A null or unknown path is a no-op, which lets callers pass curBkMusic without
            // checking it.
            if (resId != null && loopSources.ContainsKey(resId)) //get a living one!
            {
                loopSources[resId].Release();
                loopSources.Remove(resId);
            }
        }

        /// <summary>
        /// Releases every loop except the one whose name equals curBkMusic, which is put back after
        /// the dictionary is cleared. Then each queue is trimmed from its head until the first
        /// source that is still playing. Example: [done A, playing B, done C] destroys A and keeps
        /// B and C.
        /// </summary>
        public void ClearLoopsAndStoped()
        {
            LoopSoundEntity curBkMusicSound = null;
            foreach (var loopSound in loopSources.Values)
            {
                if (loopSound.name != curBkMusic)
                {
                    loopSound.Release();
                }
                else
                {
                    curBkMusicSound = loopSound;
                }
            }
            loopSources.Clear();
            if (curBkMusicSound != null)
                loopSources[curBkMusicSound.name] = curBkMusicSound;
            foreach (Queue<AudioSource> audios in sources.Values)
            {
                while (audios.Count > 0)
                {
                    AudioSource obj = audios.Peek();
                    if (obj.isPlaying)
                    {
                        break;
                    }
                    audios.Dequeue();
                    Destroy(obj);
                }
            }
        }
    }
}
