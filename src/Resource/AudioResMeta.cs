/*
 * Holds an audio path and, when constructed, adds itself to R.Audio.AudioMap under the given key.
 */
using System.IO;

namespace ZenmeRa.Resource
{
	public class AudioResMeta : ResMeta {

        private string m_soundPath;
        private string m_bankPath;
        

        public AudioResMeta(string key, string source)
        {
            this.m_soundPath = source;
            R.Audio.AudioMap.Add( key, this);
        }

		public override string Path { get { return m_soundPath; } }

        
	}
}
