/*
 * Contract for objects that are advanced once per frame through Update.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public abstract class UpdateAble
    {
        public abstract void Update();    
    }
}
