// Stands in for the DragonBones Unity runtime (UnityArmatureComponent and its animation): a plain
// stand-in that plays nothing and records the call: lastAnimationState holds the last animation
// name and play times asked for, with a duration of 0 (no animation data is loaded).
using UnityEngine;

namespace DragonBones
{
    public class AnimationState
    {
        public string name;
        public int playTimes;
        public float _duration;
    }

    public class Animation
    {
        public AnimationState lastAnimationState { get; private set; }

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            lastAnimationState = new AnimationState { name = animationName, playTimes = playTimes };
            return lastAnimationState;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        readonly Animation m_Animation = new Animation();

        public Animation animation => m_Animation;
    }
}
