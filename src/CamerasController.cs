/*
 * Switches which Cinemachine virtual camera is live by raising and lowering the Priority of each
 * camera, and the brain blends between them over 1.1 seconds. Start copies the scene's cameras,
 * the player and this instance into static fields, so the static methods only work after one
 * instance's Start has run. SwitchToGroupTarget frames the player's hip together with a second
 * object. Shake briefly raises the noisy group camera, and a coroutine on the stored instance
 * hands control back. SwitchToPlayerTarget cancels any pending shake and returns to the
 * single-target camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using Cinemachine.Utility;


public class CamerasController : MonoBehaviour {
    [SerializeField] //Камера на 2 цели
    private CinemachineVirtualCameraBase m_Vcam1Group;
    [SerializeField] //Камера на 2 цели с тряской
    private CinemachineVirtualCameraBase m_Vcam1GroupNoise;

    static GameObject targetGroup;
    static CinemachineTargetGroup.Target[] targets;
    static CinemachineVirtualCameraBase vcam1;
    static CinemachineVirtualCameraBase vcamNoise;
    static CinemachineVirtualCameraBase vcam1Group;
    static CinemachineVirtualCameraBase vcam1GroupNoise;
    static Player player;
    static CamerasController instance;
    static GameObject lastTarget;
    static CinemachineBrain cinemachineBrain;
    void Start() {
        vcam1Group = m_Vcam1Group;
        vcam1GroupNoise = m_Vcam1GroupNoise;
        player = FindObjectOfType<Player>();
        targetGroup = GameObject.Find("Target Group");
        vcam1 = GameObject.Find("CM vcam1").GetComponent<CinemachineVirtualCameraBase>();
        vcamNoise = GameObject.Find("CM vcam1 Noise").GetComponent<CinemachineVirtualCameraBase>();
        instance = this;
        cinemachineBrain = FindObjectOfType<CinemachineBrain>();
        // Each priority swap in the static methods blends over 1.1 seconds unless a custom blend
        // overrides it.
        cinemachineBrain.m_DefaultBlend.m_Time = 1.1f;
        // Must run after player is found, because it assigns player.transform as the Follow
        // target.
        FitCameraStack();
    }

    void Update() {
    }

    /// <summary>
    /// Replaces the whole target array on every call, so any earlier second target is dropped. The
    /// hip gets weight 1 and radius 5.5, and the second object gets weight 0.7 and radius 4.1. The
    /// group camera at 10 then outranks vcam1 at 9. The noise camera's priority is left as it was.
    /// </summary>
    public static void SwitchToGroupTarget(GameObject secondTarget) {
        lastTarget = secondTarget;
        targets = new CinemachineTargetGroup.Target[2];

        //Приоритетный
        targets[0].target = player.transform.Find("Bones").Find("Hip");
        targets[0].weight = 1f;
        targets[0].radius = 5.5f;
        //Второстепенный
        targets[1].target = secondTarget.transform;
        targets[1].weight = 0.7f;
        targets[1].radius = 4.1f;

        targetGroup.GetComponent<CinemachineTargetGroup>().m_Targets = targets;
        vcam1Group.Priority = 10;
        vcam1.Priority = 9;
    }

    public static void SwitchToPlayerTarget() {
        // Stops a pending StartShake, which would otherwise set vcam1Group back to 10 after this
        // method has handed control to vcam1.
        instance.StopAllCoroutines();
        vcam1.Priority = 10;
        vcam1Group.Priority = 9;
        vcam1GroupNoise.Priority = 9;
    }

    public static void SwitchToGroupTargetNoise() {
        // 11 outranks both other cameras, which are set to 9.
        vcam1GroupNoise.Priority = 11;
        vcam1Group.Priority = 9;
        vcam1.Priority = 9;
    }

    public static void Shake(float duration = 1.5f) {
        // Shakes only while the group camera is live. After SwitchToGroupTarget its priority is 10
        // and the shake runs; after SwitchToPlayerTarget it is 9 and the call does nothing.
        if(vcam1Group.Priority > 9)
            instance.StartCoroutine(instance.StartShake(duration));
    } 

     IEnumerator StartShake(float duration) {
        SwitchToGroupTargetNoise();
        yield return new WaitForSeconds(duration);
        // WaitForSeconds counts scaled time, so the shake lasts longer in real time while the game
        // is slowed.
        vcam1GroupNoise.Priority = 9;
        vcam1Group.Priority = 10;
    }

    void FitCameraStack() {
        Collider2D collider = GameObject.Find("Cam Collider").GetComponent<Collider2D>();

        // A child virtual camera with no Follow target gets the player, and one that already has a
        // Follow target keeps it. Every child with a CinemachineConfiner is bounded by the "Cam
        // Collider" shape.
        for(int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).GetComponent<CinemachineVirtualCamera>() && transform.GetChild(i).GetComponent<CinemachineVirtualCamera>().Follow == null) {
                transform.GetChild(i).GetComponent<CinemachineVirtualCamera>().Follow = player.transform;
            }

            if (transform.GetChild(i).GetComponent<CinemachineConfiner>()) {
                transform.GetChild(i).GetComponent<CinemachineConfiner>().m_BoundingShape2D = collider;
            }
        }
    }
}
