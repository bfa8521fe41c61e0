/*
 * Checks geometry helpers used by colliders and cameras. These are the polygon collider optimizer
 * with its Douglas-Peucker reduction, quaternion helpers that slerp about an up axis and convert
 * between rotations and tilt/pan angles, and a Cinemachine track that names its clips and builds a
 * mixer. The helpers are called directly, without loading a level.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Cinemachine.Timeline;
using Cinemachine.Utility;
using Collider2DOptimization;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class GeometryTests : SceneTest
{
    [Fact]
    public void TheOptimizerSimplifiesTheCollidersPathsByItsToleranceAndPutsTheOriginalsBackAtZero()
    {
        var shape = new[] { new Vector2(0, 0), new Vector2(1, 0.05f), new Vector2(2, 0), new Vector2(2, 1), new Vector2(2, 2) };
        var go = new GameObject("Rock");
        var collider = go.AddComponent<PolygonCollider2D>();
        collider.points = shape;
        var optimizer = go.AddComponent<PolygonColliderOptimizer>();
        // At tolerance 0.1, (1, 0.05) is only 0.05 off the line from (0,0) to (2,0), and (2,1)
        // lies on the line to (2,2), so both are dropped. Tolerance 0 restores the shape as given.
        optimizer.tolerance = 0.1;
        optimizer.Call("OnValidate");
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2) }, collider.points);
        optimizer.tolerance = 0;
        optimizer.Call("OnValidate");
        Assert.Equal(shape, collider.points);
    }

    [Fact]
    public void DouglasPeuckerKeepsOnlyTheCornersBeyondTheTolerance()
    {
        // (1, 0.4) is 0.4 from the line from (0,0) to (2,0), so it is dropped at 0.5 and kept at
        // 0.3. The repeated last point comes out once.
        var zigzag = new List<Vector2> { new(0, 0), new(1, 0.4f), new(2, 0), new(3, 2), new(4, 0), new(4, 0) };
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(3, 2), new Vector2(4, 0) },
            ShapeOptimizationHelper.DouglasPeuckerReduction(zigzag, 0.5));
        Assert.Equal(new Vector2(1, 0.4f), ShapeOptimizationHelper.DouglasPeuckerReduction(zigzag, 0.3)[1]);
        // (2,3) stands 3 above the segment from (0,0) to (4,0).
        Assert.Equal(3, ShapeOptimizationHelper.PerpendicularDistance(new Vector2(0, 0), new Vector2(4, 0), new Vector2(2, 3)), 5);
    }

    /// <summary>
    /// Compares by the absolute dot product, so q and -q, which are the same rotation, both pass.
    /// </summary>
    static void Same(Quaternion expected, Quaternion actual) => Assert.True(Mathf.Abs(Quaternion.Dot(expected, actual)) > 0.99999f, actual.ToString());

    [Fact]
    public void QuaternionHelpersSlerpAboutUpNormaliseAndTurnPanAndTiltIntoRotations()
    {
        // Halfway from identity to 90° yaw is 45° yaw. At t = 1 the result is the target itself.
        Same(Quaternion.Euler(0, 45, 0), UnityQuaternionExtensions.SlerpWithReferenceUp(Quaternion.identity, Quaternion.Euler(0, 90, 0), 0.5f, Vector3.up));
        Same(Quaternion.Euler(90, 0, 0), UnityQuaternionExtensions.SlerpWithReferenceUp(Quaternion.identity, Quaternion.Euler(90, 0, 0), 1, Vector3.up));
        Assert.Equal(1, new Quaternion(0, 0, 0, 2).Normalized().w);

        // The result is (tilt, pan) in degrees: a target at (1,0,1) needs 45° pan, one at (0,1,1)
        // needs -45° tilt, and a zero target gives zero.
        Assert.Equal(new Vector2(0, 45), Quaternion.identity.GetCameraRotationToTarget(new Vector3(1, 0, 1), Vector3.up));
        Assert.Equal(new Vector2(-45, 0), Quaternion.identity.GetCameraRotationToTarget(new Vector3(0, 1, 1), Vector3.up));
        Assert.Equal(Vector2.zero, Quaternion.identity.GetCameraRotationToTarget(Vector3.zero, Vector3.up));
        // Starting from a rotation facing up, or with a down reference axis, a target to the right
        // still gives a pan of 90.
        var facingUp = Quaternion.Euler(-90, 0, 0);
        Assert.Equal(90, facingUp.GetCameraRotationToTarget(Vector3.right, Vector3.up).y, 2);
        Assert.Equal(90, Quaternion.Euler(90, 0, 0).GetCameraRotationToTarget(Vector3.right, Vector3.down).y, 2);

        // ApplyCameraRotation goes the other way and turns (tilt, pan) back into a rotation.
        Same(Quaternion.Euler(0, 90, 0), Quaternion.identity.ApplyCameraRotation(new Vector2(0, 90), Vector3.up));
        Same(Quaternion.Euler(30, 90, 0), Quaternion.identity.ApplyCameraRotation(new Vector2(30, 90), Vector3.up));
    }

    /// <summary>
    /// Resolves exposed references from a dictionary and reports valid only for a non-null id it
    /// holds.
    /// </summary>
    class Cameras : IExposedPropertyTable
    {
        public Dictionary<string, Object> byId = new Dictionary<string, Object>();
        public Object GetReferenceValue(string id, out bool valid) => (valid = id != null && byId.ContainsKey(id)) ? byId[id] : null;
    }

    [Fact]
    public void TheTrackNamesItsClipsAfterTheirCamerasAndMakesAMixerWithTheInputsAskedFor()
    {
        var track = ScriptableObject.CreateInstance<CinemachineTrack>();
        var named = track.CreateClip<CinemachineShot>();
        ((CinemachineShot)named.asset).VirtualCamera.exposedName = "close";
        var unresolved = track.CreateClip<CinemachineShot>();
        unresolved.displayName = "Shot 2";
        var cameras = new Cameras();
        cameras.byId["close"] = new GameObject("CM Close Up").AddComponent<CinemachineVirtualCamera>();

        // Building the mixer renames the clip whose camera resolves to that camera object's name
        // and leaves the unresolved clip's name. The mixer gets the 3 inputs asked for.
        Playable mixer = track.CreateTrackMixer(PlayableGraph.Create(cameras), null, 3);
        Assert.Equal("CM Close Up", named.displayName);
        Assert.Equal("Shot 2", unresolved.displayName);
        Assert.Equal(3, mixer.GetInputCount());
    }
}
