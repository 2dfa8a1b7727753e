/*
 * An empty MonoBehaviour that declares only a no-argument constructor.
 */
using UnityEngine;
using ZenmeRa.Resource;
using Zenmera.PopStars;

public class FPS : MonoBehaviour
{
    public FPS()
    {

    }
}
