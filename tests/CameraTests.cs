/*
 * Checks the scene's Cinemachine setup and the camera helpers in a timed level. Tests switch the
 * live camera between the player camera, the group camera and their noise cameras through
 * CamerasController, reading priorities and the brain's active camera after each step. They also
 * test the key-driven CameraMovement and the distance-based fade of GodraysHelper.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

public class CameraTests : LevelTest
{
    /// <summary>
    /// Looks a virtual camera up by its scene object name.
    /// </summary>
    static CinemachineVirtualCameraBase Cam(string name) => GameObject.Find(name).GetComponent<CinemachineVirtualCameraBase>();

    [Fact]
    public void CamerasFollowThePlayerFrameTheGroupShakeOnlyWhileItIsLiveAndHelpersMoveAndFade()
    {
        Timed();
        var brain = Object.FindObjectOfType<CinemachineBrain>();
        Assert.Equal(1.1f, brain.m_DefaultBlend.m_Time);
        Assert.All(Object.FindObjectsOfType<CinemachineVirtualCamera>(), c => Assert.Same(player.transform, c.Follow));
        Assert.Same(GameObject.Find("Cam Collider").GetComponent<Collider2D>(), Cam("CM vcam1").GetComponent<CinemachineConfiner>().m_BoundingShape2D);

        CamerasController.Shake(0.5f);
        // A shake while the player camera is live leaves the group noise camera at its resting
        // priority 5.
        Assert.Equal(5, Cam("CM vcam1 Group Noise").Priority);
        var enemy = Spawn(5);
        CamerasController.SwitchToGroupTarget(enemy.gameObject);
        Assert.Same(Cam("CM vcam1 Group"), brain.ActiveVirtualCamera);
        var targets = GameObject.Find("Target Group").GetComponent<CinemachineTargetGroup>().m_Targets;
        Assert.Equal("Hip", targets[0].target.name);
        Assert.Same(enemy.transform, targets[1].target);
        // While the group camera is live, a shake makes its noise camera live for the 0.5 seconds
        // only.
        CamerasController.Shake(0.5f);
        Assert.Same(Cam("CM vcam1 Group Noise"), brain.ActiveVirtualCamera);
        Host.Run(0.6f);
        Assert.Same(Cam("CM vcam1 Group"), brain.ActiveVirtualCamera);
        CamerasController.SwitchToPlayerTarget();
        Assert.Same(Cam("CM vcam1"), brain.ActiveVirtualCamera);
        // Switching back to the player during a group shake must still leave the group camera at
        // priority 9 once the shake ends.
        CamerasController.SwitchToGroupTarget(enemy.gameObject);
        CamerasController.Shake(0.5f);
        CamerasController.SwitchToPlayerTarget();
        Host.Run(0.6f);
        Assert.Equal(9, Cam("CM vcam1 Group").Priority);

        // The new object starts at the origin, so reaching x 5 after 0.5 seconds of right arrow
        // means 10 units per second.
        var mover = new GameObject("Editor Camera").AddComponent<CameraMovement>();
        Input.PressKey(KeyCode.RightArrow);
        Host.Run(0.5f);
        Input.ReleaseKey(KeyCode.RightArrow);
        Assert.Equal(5, mover.transform.position.x, 1);

        var rays = new GameObject("Godrays");
        // The offset of (3, 4) puts the rays 5 units from the camera, halfway along a curve that
        // falls from 1 at 0 to 0 at 10, so alpha is expected to be 0.5.
        rays.transform.position = Camera.main.transform.position + new Vector3(3, 4, 0);
        rays.AddComponent<SpriteRenderer>();
        rays.AddComponent<GodraysHelper>().Set("intensivityByDistanceToCamera", new AnimationCurve(new Keyframe(0, 1), new Keyframe(10, 0)));
        Host.Frame(2);
        Assert.Equal(0.5f, rays.GetComponent<SpriteRenderer>().color.a, 3);
    }
}
