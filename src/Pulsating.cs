using UnityEngine;

/// <summary>
/// Pulses the object's scale while enabled; disabling it puts the scale back.
/// </summary>
public class Pulsating : MonoBehaviour
{
    [SerializeField] private float _amplitude = 0.05f;
    [SerializeField] private float _pulsesPerSecond = 1.5f;

    private Vector3 _baseScale;

    private void Awake()
    {
        _baseScale = transform.localScale;
    }

    private void Update()
    {
        float pulse = 1f + _amplitude * Mathf.Sin(Time.unscaledTime * _pulsesPerSecond * 2f * Mathf.PI);
        transform.localScale = _baseScale * pulse;
    }

    private void OnDisable()
    {
        transform.localScale = _baseScale;
    }
}
