// The iTween sample scene: a cube that moves, one that turns, and the info panel with its link.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void BuildSamples()
        {
            GameObject move = new GameObject("MoveCube");
            move.transform.localPosition = new Vector3(-1f, 0f, 0f);
            move.AddComponent<MoveSample>();
            GameObject rotate = new GameObject("RotateCube");
            rotate.transform.localPosition = new Vector3(1f, 0f, 0f);
            rotate.AddComponent<RotateSample>();
            new GameObject("SampleInfo").AddComponent<SampleInfo>();
        }
    }
}
