/*
 * Sets the sprite's alpha each frame from a curve sampled at its x-y distance to the main camera,
 * so the rays' opacity follows how far the camera is.
 */
using UnityEngine;

public class GodraysHelper : MonoBehaviour
{
    [SerializeField] private AnimationCurve intensivityByDistanceToCamera;
    private Transform cameraTransform;
    private SpriteRenderer spriteRenderer;

    private void Start()
    {
        cameraTransform = Camera.main.transform;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        float dist = Vector2.Distance(cameraTransform.position, transform.position);
        var color = spriteRenderer.color;
        color.a = intensivityByDistanceToCamera.Evaluate(dist);

        spriteRenderer.color = color;

        // Pressing B logs the same distance the curve is sampled at.
        if (Input.GetKeyDown(KeyCode.B))
        {
            print(Vector2.Distance(cameraTransform.position, transform.position)); 
        }
        
    }
}
