/*
 * Message view that adds an icon sprite and a diamond count label.
 */
using UnityEngine;
using ZenmeRa.PopopExt;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    public class ItemBasicMessageController : BasicMessageController
    {
        public UISprite Icon;
        public UILabel DiamondCount;
    }
}
