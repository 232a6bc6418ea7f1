// Stand-in for the Unity engine: renderers, audio, animation, camera, canvas group, screen and gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animation : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    /// <summary>
    /// Play state only. Clips are placeholders without samples, so a one-shot ends at once and
    /// only a looping source stays playing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_audioClip;

        public bool loop;
        public bool mute;

        private bool _started;
        private bool _paused;

        public AudioClip clip
        {
            get { return m_audioClip; }
            set { m_audioClip = value; }
        }

        public bool isPlaying => _started && !_paused && m_audioClip != null && (loop || m_audioClip.length > 0f);

        public void Play()
        {
            _started = true;
            _paused = false;
        }

        public void PlayDelayed(float delay)
        {
            Play();
        }

        public void Pause()
        {
            _paused = true;
        }

        public void UnPause()
        {
            _paused = false;
        }

        public void Stop()
        {
            _started = false;
            _paused = false;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The first enabled camera on an active object (Unity: the one tagged MainCamera).
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The camera being rendered with; nothing is rendered here, so it is always null.
        /// </summary>
        public static Camera current => null;

        /// <summary>
        /// Perspective projection onto the screen: pixels from the bottom left, z = distance along
        /// the view direction.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 1f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(
                (p.x * f / aspect / p.z + 1f) * 0.5f * Screen.width,
                (p.y * f / p.z + 1f) * 0.5f * Screen.height,
                p.z);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The point on the rectangle's plane under the screen point, as seen along the view axis.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
