/*
 * Names an image inside an atlas and, when constructed, adds itself to R.NGUIImage.ImageMap under
 * that name.
 */
using System;

namespace ZenmeRa.Resource {
    [Serializable]
    public class NGUIImageResMeta : ResMeta {

        public string name;

        public string atlasPath;

        public NGUIImageResMeta(string _name, string _atlasPath)
        {
            this.name = _name;
            this.atlasPath = _atlasPath;

            R.NGUIImage.ImageMap.Add(_name, this);
        }
    }
}
