/*
 * Spins this UI element about its Z axis by unscaled time, so it keeps turning even when time
 * scale is zero.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIRotation : MonoBehaviour
{
    private RectTransform thisTransform;
    private float angle;
    public float speed = 1f;

    private void Awake()
    {
        thisTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        // Speed is degrees per second; the modulo keeps angle within one turn so it never grows
        // without bound.
        angle = (angle + Time.unscaledDeltaTime * speed) % 360;
        thisTransform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
