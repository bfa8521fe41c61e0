// Stand-in for the Cinemachine camera package and the Playables/Timeline parts that it uses (Cinemachine,
// Cinemachine.Utility, Cinemachine.Timeline, UnityEngine.Playables, UnityEngine.Timeline). No camera renders:
// the live camera is the one with the highest priority. Not the package.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace Cinemachine
{
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;
        public int Priority { get => m_Priority; set => m_Priority = value; }
        public Transform Follow, LookAt;
        public string Name => name;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }

    [Serializable]
    public struct CinemachineBlendDefinition { public float m_Time; }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend;
        /// <summary>
        /// Picks, on every read, the enabled camera with the highest Priority, and on a tie keeps
        /// the first one found, where Cinemachine prefers the one most recently activated;
        /// m_DefaultBlend is never read, so there is no blend between cameras.
        /// </summary>
        public CinemachineVirtualCameraBase ActiveVirtualCamera =>
            FindObjectsOfType<CinemachineVirtualCameraBase>().Where(c => c.enabled).OrderByDescending(c => c.Priority).FirstOrDefault();
    }

    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target { public Transform target; public float weight; public float radius; }
        public Target[] m_Targets = new Target[0];
    }

    public class CinemachineConfiner : MonoBehaviour { public Collider2D m_BoundingShape2D; }
}

namespace Cinemachine.Utility
{
    public static class UnityVectorExtensions
    {
        public const float Epsilon = 0.0001f;
        public static bool AlmostZero(this Vector3 v) => v.sqrMagnitude < Epsilon * Epsilon;
        /// <summary>The part of the vector that lies in the plane with the given (unit) normal.</summary>
        public static Vector3 ProjectOntoPlane(this Vector3 v, Vector3 planeNormal) => v - Vector3.Dot(v, planeNormal) * planeNormal;
        public static float SignedAngle(this Vector3 from, Vector3 to, Vector3 refNormal) => Vector3.SignedAngle(from, to, refNormal);
    }
}

namespace Cinemachine.Timeline
{
    public sealed class CinemachineMixer : PlayableBehaviour { }

    public sealed class CinemachineShot : PlayableAsset
    {
        public ExposedReference<CinemachineVirtualCameraBase> VirtualCamera;
    }
}

namespace UnityEngine.Playables
{
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(string id, out bool idValid);
    }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public string exposedName;
        public T defaultValue;
        public T Resolve(IExposedPropertyTable resolver)
        {
            var v = resolver?.GetReferenceValue(exposedName, out _);
            return v is T t ? t : defaultValue;
        }
    }

    public class PlayableBehaviour { }
    public class PlayableAsset : ScriptableObject { }

    internal sealed class PlayableNode { public int inputCount; public PlayableBehaviour behaviour; }

    public struct Playable
    {
        internal PlayableNode node;
        public int GetInputCount() => node?.inputCount ?? 0;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableNode node;
        /// <summary>
        /// The graph argument is ignored and the node lives only in the returned struct, whereas
        /// Timeline creates the playable inside the graph.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) =>
            new ScriptPlayable<T> { node = new PlayableNode { inputCount = inputCount, behaviour = new T() } };
        public void SetInputCount(int value) => node.inputCount = value;
        public int GetInputCount() => node.inputCount;
        public T GetBehaviour() => (T)node.behaviour;
        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable { node = p.node };
    }

    public struct PlayableGraph
    {
        IExposedPropertyTable resolver;
        public static PlayableGraph Create(IExposedPropertyTable resolver = null) => new PlayableGraph { resolver = resolver };
        public IExposedPropertyTable GetResolver() => resolver;
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        public enum MediaType { Animation, Audio, Texture, Video, Script, Hybrid, Group }
    }

    public class TimelineClip
    {
        public PlayableAsset asset;
        public string displayName = "";
    }

    public class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();
        public IEnumerable<TimelineClip> GetClips() => clips;
        public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
        {
            var clip = new TimelineClip { asset = CreateInstance<T>() };
            clips.Add(clip);
            return clip;
        }
        /// <summary>
        /// Gives an empty Playable with no inputs, where Timeline's base track creates a playable
        /// in the graph with inputCount inputs.
        /// </summary>
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => new Playable();
    }

    [AttributeUsage(AttributeTargets.Class)] public class TrackColorAttribute : Attribute { public TrackColorAttribute(float r, float g, float b) { } }
    [AttributeUsage(AttributeTargets.Class)] public class TrackClipTypeAttribute : Attribute { public TrackClipTypeAttribute(Type clipClass) { } }
    [AttributeUsage(AttributeTargets.Class)] public class TrackMediaTypeAttribute : Attribute { public TrackMediaTypeAttribute(TimelineAsset.MediaType mt) { } }
    [AttributeUsage(AttributeTargets.Class)] public class TrackBindingTypeAttribute : Attribute { public TrackBindingTypeAttribute(Type type) { } }
}
