/*
 * Wraps a font file path and derives the font name from its file name without extension, so
 * "Fonts/Main.ttf" gives "Main".
 */
using System.IO;

namespace ZenmeRa.Resource {
	public class FontResMeta : ResMeta {

        private string m_path;
        private string m_fontName;


        public FontResMeta(string value)
        {
            this.m_path = value;
            this.m_fontName = System.IO.Path.GetFileNameWithoutExtension(value);
        }

        public override string Path { get { return m_path; } }
        public string Font { get { return m_fontName; } }
    }
}
