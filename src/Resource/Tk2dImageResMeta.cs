/*
 * A serializable record of one sprite: its name, its size, a UV rectangle given by the corners
 * (u1, v1) and (u2, v2), and the path of its parent. Unlike the other metas, it registers itself
 * in no table.
 */
using System;

namespace ZenmeRa.Resource {
	
    [Serializable]
    public class Tk2dImageResMeta : ResMeta {

        public string name;
        public float width;
        public float height;
        public float u1;
        public float v1;
        public float u2;
        public float v2;
        public string parentPath;

        public Tk2dImageResMeta(string name, float width, float height, float u1, float v1, float u2, float v2, string parentPath)
        {
            this.name = name;
            this.width = width;
            this.height = height;
            this.u1 = u1;
            this.v1 = v1;
            this.u2 = u2;
            this.v2 = v2;
            this.parentPath = parentPath;
        }
    }
}
