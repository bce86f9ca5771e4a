/*
 * Shakes a camera by randomly shifting the lower-left corner of its viewport rect on fixed-update
 * steps, then restores the rect. BuildBind finds or adds the component and runs Init, which stores
 * the starting rect. Init must run before Shake or Update, since both use the camera it caches.
 * Shake arms a shake, and FixedUpdate counts down its delay and then its duration.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour {
    #region SHAKE_PRARM
    private const float SHAKE_DETLA = 0.005f;//默认参数
    [SerializeField]
    private float _shakeLevel = 3;//抖动级别
    private float fps = 45;//刷新频率，关系到抖动频率
    private float shakeTime = 0.2f;//抖动时间
    #endregion

    private bool _isInShake = false;//标记是否在抖动    
    private Camera _selfCamera;//抖动的camera
    [SerializeField]
    private Rect _changeRect;//抖动的大小
    private float frameTime;//刷新帧
    private Rect _orignalRect;//初始的视野大小
    private float _delyTime;//延时抖动
    private float _shakeIntervalTime;


    /// <summary>
    /// Init expects a Camera on obj, because it reads that camera's rect straight away.
    /// </summary>
    public static ShakeCamera BuildBind(GameObject obj) {
        ShakeCamera shakeCamera = obj.GetComponent<ShakeCamera>();
        if (shakeCamera != null) {
            // One placed in the editor is initialised on its first bind.
            if (shakeCamera._selfCamera == null) {
                shakeCamera.Init();
            }
            return shakeCamera;
        }
        shakeCamera = obj.AddComponent<ShakeCamera>();
        shakeCamera.Init();
        return shakeCamera;

    }


    //初始化
    private void Init()
    {
        _selfCamera = this.GetComponent<Camera>();
        _orignalRect = _selfCamera.rect;
        _changeRect = _orignalRect;
        // 0.03 is above 1/45 ≈ 0.022, so the first shaking step jitters at once.
        frameTime = 0.03f;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log(_changeRect.xMin + "/" + _changeRect.xMax + "/" + _changeRect.yMin + "/" + _changeRect.yMax);
            // Pressing C applies and logs the current jitter rect by hand.
            _selfCamera.rect = _changeRect;
        }
    }

    void FixedUpdate()
    {
        if (_isInShake)
        {
            _delyTime -= Time.fixedDeltaTime;
            if (_delyTime < 0)
            {
                if (shakeTime > 0)
                {
                    shakeTime -= Time.fixedDeltaTime;
                    if (shakeTime <= 0)
                    {//判断抖动结束
                        // Ending a shake restores the original rect and resets frameTime, so the
                        // next shake also jitters on its first step.
                        _selfCamera.rect = _orignalRect;
                        _isInShake = false;
                        frameTime = 0.03f;
                    }
                    else
                    {//抖动
                        frameTime += Time.fixedDeltaTime;
                        // With 0.02 s fixed steps, the accumulated time passes 1/fps about every
                        // second step.
                        if (frameTime > 1d / fps)
                        {
                            frameTime = 0;
                            // Only xMin and yMin move, each by up to 0.005 × level (0.015 at level
                            // 3). The max edges stay fixed, so the viewport only grows.
                            _changeRect.xMin = -1 * SHAKE_DETLA * _shakeLevel * Random.value + _orignalRect.xMin;
                            _changeRect.yMin = -1 * SHAKE_DETLA * _shakeLevel * Random.value + _orignalRect.yMin;
                            _selfCamera.rect = _changeRect;
                        }
                    }
                }
            }
        }
    }

    public void Shake(int sharkLevel, float shakeTime,float delyTime) {
        // Resetting the rect first means a shake that cuts into another starts from the original
        // viewport.
        _selfCamera.rect = _orignalRect;
        _shakeLevel = sharkLevel;
        this.shakeTime = shakeTime;
        _delyTime = delyTime;
        _isInShake = true;
    }
}
