/*
 * Describes one sub-image of a texture: its size, a UV origin and a UV extent, with the texture
 * loaded from Resources by path when requested. SpineImageMap is a shared static table of these,
 * keyed by string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeRa.Resource {
	
    [Serializable]
    public class MyImageData {
        
        public static Dictionary<string, MyImageData> SpineImageMap = new Dictionary<string, MyImageData>();
        
        public string name;
        
        public float width;
        public float height;
        
        public float u;
        public float v;
        
        public float uvWidth;
        public float uvHeight;
        
        public string texturePath;

        public MyImageData(string name, float width, float height, float u, float v, float uvWidth, float uvHeight, string texturePath)
        {
            this.name = name;
            this.width = width;
            this.height = height;
            this.u = u;
            this.v = v;
            this.uvWidth = uvWidth;
            this.uvHeight = uvHeight;
            this.texturePath = texturePath;
        }

        /// <summary>
        /// U2 and V2 are the far UV edges: u 0.25 with uvWidth 0.5 gives U2 0.75.
        /// </summary>
        public float U1 { get { return u; } }
        public float U2 { get { return u + uvWidth; } }
        public float V1 { get { return v; } }
        public float V2 { get { return v + uvHeight; } }

        public Texture Texture
        {
            get
            {
                // Loads on every access, with no caching here, and yields null if nothing is found
                // or the asset is not a Texture.
                return Resources.Load(texturePath, typeof(Texture)) as Texture;
            }
        }
    }
}
