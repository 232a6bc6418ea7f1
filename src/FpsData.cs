/*
 * Averages frames over each span just above one second, e.g. 61 frames in 1.02 s shows "fps:60".
 */
using UnityEngine;
using UnityEngine.UI;

internal class FpsData : MonoBehaviour
{
    public Text Fps;

    private int _frameCount = 0;
    private float _dt = 0.0f;

    private void Awake()
    {
	    // Starts hidden; counting begins only once something activates it.
	    gameObject.SetActive(false);
    }

    private void Update()
    {
        ++_frameCount;
        _dt += Time.deltaTime;
        
        if (_dt > 1.0f)
        {
            int fps = Mathf.RoundToInt(_frameCount / _dt);

            Fps.text = "fps:" + fps;
            
            _frameCount = 0;
            _dt = 0.0f;
            
            transform.SetAsLastSibling();
        }
    }
}
