// Stand-in for Unity's Camera: renders nothing; keeps its settings and maps points between the
// world and the screen with a plain perspective (or orthographic) projection onto
// Screen.width × Screen.height.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Distance of the near plane, where ScreenPointToRay starts its rays.
        private const float NearClipPlane = 0.3f;

        [SerializeField]
        private float _fieldOfView = 60f;

        [SerializeField]
        private bool _orthographic;

        [SerializeField]
        private float _orthographicSize = 5f;

        [SerializeField]
        private CameraClearFlags _clearFlags = CameraClearFlags.Skybox;

        [SerializeField]
        private int _cullingMask = -1;

        [SerializeField]
        private Rect _rect = new Rect(0f, 0f, 1f, 1f);

        [SerializeField]
        private RenderTexture _targetTexture;

        public bool orthographic
        {
            get { return _orthographic; }
            set { _orthographic = value; }
        }

        /// <summary>Half the height of the view, in world units, when orthographic.</summary>
        public float orthographicSize
        {
            get { return _orthographicSize; }
            set { _orthographicSize = value; }
        }

        public CameraClearFlags clearFlags
        {
            get { return _clearFlags; }
            set { _clearFlags = value; }
        }

        public int cullingMask
        {
            get { return _cullingMask; }
            set { _cullingMask = value; }
        }

        /// <summary>Viewport rectangle; kept only, the projection uses the whole screen.</summary>
        public Rect rect
        {
            get { return _rect; }
            set { _rect = value; }
        }

        public RenderTexture targetTexture
        {
            get { return _targetTexture; }
            set { _targetTexture = value; }
        }

        /// <summary>Screen pixels (x, y) of a world point, with z its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float x = (local.x / (halfHeight * Aspect) + 1f) * 0.5f * Screen.width;
            float y = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        /// <summary>The world point at screen pixels (x, y), z world units in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float x = (position.x / Screen.width * 2f - 1f) * halfHeight * Aspect;
            float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        /// <summary>The ray from the near plane through screen pixels (x, y).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane));
            Vector3 direction = _orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        private float Aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        private float HalfHeightAt(float depth)
        {
            if (_orthographic)
            {
                return _orthographicSize;
            }
            return depth * (float)System.Math.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad);
        }
    }
}
