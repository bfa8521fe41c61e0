using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// A track that operates with CinemachineShots.
    /// This track indicates when a cinemachine virtual camera should be live.
    /// It also indicates how to blend between those cameras
    /// <seealso cref="CinemachineMixer"/>
    /// </summary>
    [TrackColor(0.53f, 0f, 0.08f)]
    [TrackClipType(typeof(CinemachineShot))]
    [TrackMediaType(TimelineAsset.MediaType.Script)]
    [TrackBindingType(typeof(CinemachineBrain))]
    [Serializable]
    public class CinemachineTrack : TrackAsset
    {
        /// <summary>
        /// Creates the mixer playable for the clips on this track
        /// </summary>
        /// <param name="graph">The PlayableGraph to contain the mixer Playable that mixes the clips on this track</param>
        /// <param name="go">The GameObject that owns the PlayableGraph. This argument is unused by CinemachineTrack</param>
        /// <param name="inputCount">The number of inputs to the mixer playable that is returned by this method.</param>
        /// <returns>
        ///     Returns a ScriptPlayable with a CinemachineMixer attached to it.
        /// </returns>
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // Set the clip name to that of the virtual camera's for Track UI clarification
            foreach (var clip in GetClips())
            {
                // Direct cast: TrackClipType limits clips on this track to CinemachineShot; any
                // other asset would throw InvalidCastException here.
                var cinemachineShot = (CinemachineShot)clip.asset;
                // The exposed reference resolves through the graph's resolver; if it doesn't
                // resolve, the clip keeps its previous display name.
                var virtualCamera = cinemachineShot.VirtualCamera.Resolve(graph.GetResolver());
                if (virtualCamera != null)
                    clip.displayName = virtualCamera.Name;
            }
            
            // The mixer is created with zero inputs and then sized to inputCount, so Timeline can
            // connect one clip playable per input.
            var mixer = ScriptPlayable<CinemachineMixer>.Create(graph, 0);
            mixer.SetInputCount(inputCount);
            return mixer;
        }
    }
}
