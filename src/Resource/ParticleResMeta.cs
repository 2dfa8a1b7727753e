using System.IO;

namespace ZenmeRa.Resource 
{
	public class ParticleResMeta : ResMeta
	{
        private string m_Path;
        private string m_Key;

        public ParticleResMeta(string key, string path)
        {
            // Key returns the first argument, which is also the table key. Path returns
            // the second argument.
            this.m_Key = key;
            this.m_Path = path;
            R.Particle.DataMap.Add(key, this);
        }

        public string Key { get { return m_Key; } }
        public override string Path { get { return m_Path; } }
    }
}
