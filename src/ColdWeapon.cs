/*
 * Runs a melee weapon that gains experience from enemy-destroyed events and changes its sprite
 * when it evolves. The sprite change happens either at once or through a slow-motion cutscene
 * coroutine. The listeners are added in OnEnable and removed in OnDisable. The cutscene brings a
 * close-up camera forward and fades in an overlay while lowering the time scale over 50 frames. It
 * then plays sparks at 1/100 time and swaps the sprite, after which it restores the camera, HUD
 * and time and re-equips the player's animator. Every frame, Update sets or clears stunningAttack
 * from the player's current animation clip.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColdWeapon : Weapon {
    /// <summary>
    /// Must be assigned before Start, which calls it to get the player's Animator.
    /// </summary>
    public Func<Player> GetPlayer;

    GameObject effect; //Объект эффекта эволюции оружия
    GameObject hud;
    ParticleSystem sparks; //Частицы искр при эволюции оружия
    Animator animatorPlayer;

    float oldTimeScale,
          oldFixedDeltaTime;

    override public void Start() {
        base.Start();

        animatorPlayer = GetPlayer().GetComponent<Animator>();
        hud = GameObject.Find("HUD");

        effect = GameObject.Find("Effect Evolution Weapon");
        if (effect) effect.transform.GetChild(0).gameObject.SetActive(false);
        if (effect) sparks = effect.transform.GetChild(1).GetChild(1).GetComponent<ParticleSystem>();
        else Debug.Log("(-= WARNING!!! =-) - Не работает эффект эволюции так как не найден объект |[Effect Evolution Weapon]|");

        // PlayEffect resets time to these values at its start and at its end, so any time scale in
        // force when an evolution plays is overwritten.
        oldTimeScale = Time.timeScale;
        oldFixedDeltaTime = Time.fixedDeltaTime;
    }

    void AddWeaponExp(EnemyDestroyedEventData eded) {
        // The callback does nothing while FinishingSystem.globalEpic is true. Otherwise the weapon
        // w gets its sprite at index evolutionLvl - 1, so level 1 uses sprites[0]. Without the
        // effect object the sprite and animator change at once. With it, the HUD is hidden until
        // PlayEffect finishes.
        itemWeapon.AddExp(eded.expWeapon, w => {
            if (!FinishingSystem.globalEpic) {
                if (effect) {
                    hud.SetActive(false);
                    StartCoroutine(PlayEffect(w));
                }
                else {
                    EquipmentPreset.EquipWeaponAnimator(w, GetPlayer());
                    SetWeaponSprite(w.sprites[w.evolutionLvl - 1]);
                }
            }
        });
    }

    public void SetWeaponSprite(Sprite sprite) {
        // The visible blade is the SpriteRenderer on the first child, and GetWeaponSprite reads
        // the same renderer.
        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sprite;
    }

    public Sprite GetWeaponSprite() {
        return transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
    }

    IEnumerator PlayEffect(Items.Weapon w) {
        int countIteration = 50;

        //Установка 0-лвл в позицию 0-0-0, для того чтобы эффект можно было в принципе увидеть 
        effect.transform.position = new Vector3(0, 0, 0);
        //Активация эффектов 
        effect.transform.GetChild(0).gameObject.SetActive(true);
        //Камера
        CinemachineVirtualCameraBase cmvc = GameObject.Find("CM vcam2 Near Weapon").GetComponent<CinemachineVirtualCameraBase>();
        Time.timeScale = oldTimeScale;
        Time.fixedDeltaTime = oldFixedDeltaTime;
        Camera camera = Camera.main;
        GameObject txtLevelUp = effect.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
        Animator animatorTexts = txtLevelUp.GetComponent<Animator>();
        SpriteRenderer weaponRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();

        cmvc.m_Priority = 11;
        // With timeScale 1 and 50 steps, each frame subtracts 0.02. The check skips the last step,
        // which would bring it to about zero, so time ends near 0.02.
        float stepTimeScale = Time.timeScale / countIteration;
        float stepFixedDeltaTime = Time.fixedDeltaTime / countIteration;

        weaponRenderer.sortingOrder = 18;

        for (int i = 0; i < countIteration; i++) {
            // Each frame the effect's own camera copies the main camera's position, rotation and
            // orthographic size, so the overlay lines up with the view.
            effect.transform.GetChild(0).position = camera.transform.position;
            effect.transform.GetChild(0).rotation = camera.transform.rotation;
            effect.transform.GetChild(0).GetComponent<Camera>().orthographicSize = camera.orthographicSize;
            Image img = effect.transform.GetChild(1).GetChild(0).GetComponent<Image>();
            // Alpha rises 0.015 per frame, so 50 frames add 0.75.
            img.color += new Color(0, 0, 0, 0.015f);
            if (Time.timeScale - stepTimeScale > 0.000001f) {
                Time.timeScale -= stepTimeScale;
                Time.fixedDeltaTime -= stepFixedDeltaTime;
            }
            yield return null;
        }

        //Время на показ
        txtLevelUp.SetActive(true);

        var sm = sparks.main;
        // The ×100 speed offsets the 1/100 time scale set next, so the sparks play at a visible
        // pace; it goes back where the time scale does.
        sm.simulationSpeed *= 100;

        // From here on the waits below count scaled time. With oldTimeScale 1, the scale is 0.01,
        // so the 0.025-second wait lasts about 2.5 real seconds.
        Time.timeScale = oldTimeScale / 100;
        Time.fixedDeltaTime = oldFixedDeltaTime / 100;

        sparks.transform.position = transform.GetChild(0).position;
        sparks.transform.eulerAngles = transform.GetChild(0).rotation.eulerAngles;
        sparks.Play();

        yield return new WaitForSeconds(0.0001f);
        SetWeaponSprite(w.sprites[w.evolutionLvl - 1]);

        yield return new WaitForSeconds(0.025f);
        animatorTexts.SetTrigger("Hide");

        for (int i = 0; i < countIteration; i++) {
            Image img = effect.transform.GetChild(1).GetChild(0).GetComponent<Image>();
            // Removes the same 0.75 alpha over 50 frames.
            img.color -= new Color(0, 0, 0, 0.015f);
            yield return null;
        }
        cmvc.m_Priority = 3;
        hud.SetActive(true);
        txtLevelUp.SetActive(false);
        effect.transform.GetChild(0).gameObject.SetActive(false);
        // Parks the effect at y 888, and the next evolution moves it back to the origin.
        effect.transform.position = new Vector3(0, 888, 0);
        Time.timeScale = oldTimeScale;
        Time.fixedDeltaTime = oldFixedDeltaTime;
        sm.simulationSpeed /= 100;

        weaponRenderer.sortingOrder = 2;
        // The 0.8-second wait runs at the restored time scale, before the animator is re-equipped.
        yield return new WaitForSeconds(0.8f);

        EquipmentPreset.EquipWeaponAnimator(w, GetPlayer());
    }

    void Update(){
        CheckAttack();
    }

    /// <summary>
    /// Only while the collider is enabled. The clip name must contain "Atack_3".
    /// </summary>
    private void CheckAttack() {
        if (coll.enabled) {
            AnimatorClipInfo[] clip = animatorPlayer.GetCurrentAnimatorClipInfo(0);
            if (clip.Length > 0) {
                // stunningAttack is set only if FinishingSystem.enableStunningAttack is true, but
                // any other clip clears it. With no clip playing it is left unchanged.
                if (clip[0].clip.name.IndexOf("Atack_3") >= 0) {
                    if (FinishingSystem.enableStunningAttack) {
                        stunningAttack = true;
                    }
                }
                else {
                    stunningAttack = false;
                }
            }
        }
    }

    void OnEnable() {
        EventSystem.StartListening<EnemyDestroyedEventData>(EventKey.EnemyDestroyed, AddWeaponExp);
        EventSystem.StartListening(EventKey.PlayerDestroy, OnPlayerDestroy);
    }

    void OnDisable() {
        EventSystem.StopListening<EnemyDestroyedEventData>(EventKey.EnemyDestroyed, AddWeaponExp);
        EventSystem.StopListening(EventKey.PlayerDestroy, OnPlayerDestroy);
    }

    private void OnPlayerDestroy() {
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        // A fourth child, if present, is activated and detached from the weapon, so it stays in
        // the world carrying the current sprite. The weapon's own sprite is then cleared.
        if (transform.childCount == 4) {
            GameObject thr = transform.GetChild(3).gameObject;
            thr.SetActive(true);
            thr.transform.parent = null;
            thr.GetComponent<SpriteRenderer>().sprite = GetWeaponSprite();
        }
        SetWeaponSprite(null);
    }
}
