// Stand-in for the Spine animation runtime's SkeletonAnimation: it keeps the attachment on each slot and
// the animation on each track, and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public Spine.AnimationState state = new Spine.AnimationState();
    public Spine.Skeleton skeleton = new Spine.Skeleton();
}

namespace Spine
{
    public class Attachment
    {
        public string Name;
    }

    public class Skeleton
    {
        // The attachment name on each slot; null where the slot is empty.
        public readonly Dictionary<string, string> Slots = new Dictionary<string, string>();

        public Attachment GetAttachment(string slotName, string attachmentName) =>
            string.IsNullOrEmpty(attachmentName) ? null : new Attachment { Name = attachmentName };

        public void SetAttachment(string slotName, string attachmentName)
        {
            Slots[slotName] = attachmentName;
        }
    }

    public class AnimationState
    {
        public float TimeScale = 1;
        private readonly Dictionary<int, string> _tracks = new Dictionary<int, string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            _tracks[trackIndex] = animationName;
        }

        public string GetCurrent(int trackIndex) => _tracks.GetValueOrDefault(trackIndex);
    }
}
