using UnityEngine;

/// <summary>
/// Shakes its object, usually the camera, by a random offset each frame. The offset of the last
/// frame is taken back first, so whatever else moves the object keeps its own position.
/// </summary>
public class Shaker : MonoBehaviour
{
    private float _endTime;
    private Vector2 _intensity;
    private Vector3 _offset;

    /// <summary>
    /// A new shake replaces the running one. Intensity is the largest offset on x and y.
    /// </summary>
    public void Shake(float duration, Vector2 intensity)
    {
        _endTime = Time.time + duration;
        _intensity = intensity;
    }

    void LateUpdate()
    {
        transform.position -= _offset;
        _offset = Vector3.zero;
        if (Time.time < _endTime)
        {
            _offset = new Vector3(Random.Range(-_intensity.x, _intensity.x), Random.Range(-_intensity.y, _intensity.y), 0f);
        }
        transform.position += _offset;
    }

    void OnDisable()
    {
        transform.position -= _offset;
        _offset = Vector3.zero;
        _endTime = 0f;
    }
}
