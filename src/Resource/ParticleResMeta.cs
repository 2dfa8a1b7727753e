using System.IO;

namespace ZenmeRa.Resource 
{
	public class ParticleResMeta : ResMeta
	{
        private string m_Path;
        private string m_Data;

        public ParticleResMeta(string path, string data)
        {
            // ParticlePath returns the first argument, which is also the table key. Path returns
            // the second argument.
            this.m_Data = path;
            this.m_Path = data;
            R.Particle.DataMap.Add(path, this);
        }

        public string ParticlePath { get { return m_Data; } }
        public override string Path { get { return m_Path; } }
    }
}
