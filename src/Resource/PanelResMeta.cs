/*
 * Holds a panel path and registers itself in R.Panel.PanelMap under the file name without
 * extension, so a second path with the same file name makes Add throw.
 */
using System.IO;

namespace ZenmeRa.Resource {
	public class PanelResMeta : ResMeta {

        private string m_panelPath;
        private string m_panelName;

        public PanelResMeta(string value)
        {
            this.m_panelPath = value;
            this.m_panelName = System.IO.Path.GetFileNameWithoutExtension(value);

            R.Panel.PanelMap.Add(m_panelName, this);
        }

        public override string Path   { get { return m_panelPath; } }
        public string Panel { get { return m_panelName; } }
    }

   
}
