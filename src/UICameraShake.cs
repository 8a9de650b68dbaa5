using UnityEngine;

/// <summary>
/// Shakes the UI camera for a number of frames (battle hits); SetShake puts the component on the
/// UI camera the first time.
/// </summary>
public class UICameraShake : MonoBehaviour
{
    /// <summary>
    /// Largest offset in the first frame, in the camera's local units; it fades to 0 over the shake.
    /// </summary>
    public float amplitude = 6f;

    private static UICameraShake _instance;

    private Vector3 _origin;
    private int _frames;
    private int _left;
    private OnBack _onBack;

    /// <summary>
    /// Shakes the UI camera for frames frames, then puts it back and calls onBack. A shake that is
    /// still running is restarted (its callback is called first). Without a UI camera only onBack runs.
    /// </summary>
    public static void SetShake(int frames, OnBack onBack)
    {
        if (_instance == null)
        {
            Camera camera = UICamera.mainCamera;
            if (camera == null)
            {
                if (onBack != null)
                {
                    onBack();
                }
                return;
            }
            _instance = camera.GetComponent<UICameraShake>();
            if (_instance == null)
            {
                _instance = camera.gameObject.AddComponent<UICameraShake>();
            }
        }
        _instance.Shake(frames, onBack);
    }

    private void Shake(int frames, OnBack onBack)
    {
        if (_left > 0)
        {
            Finish();
        }
        if (frames <= 0)
        {
            if (onBack != null)
            {
                onBack();
            }
            return;
        }
        _origin = transform.localPosition;
        _frames = frames;
        _left = frames;
        _onBack = onBack;
    }

    void Update()
    {
        if (_left <= 0)
        {
            return;
        }
        _left--;
        if (_left == 0)
        {
            Finish();
            return;
        }
        float power = amplitude * _left / _frames;
        transform.localPosition = _origin + new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0f);
    }

    private void Finish()
    {
        _left = 0;
        transform.localPosition = _origin;
        OnBack back = _onBack;
        _onBack = null;
        if (back != null)
        {
            back();
        }
    }

    void OnDisable()
    {
        if (_left > 0)
        {
            Finish();
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
