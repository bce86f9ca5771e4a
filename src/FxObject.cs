/*
 * Wraps one pooled particle system. Init takes its id and loop flag from a config entry and hides
 * it; the two play methods show it at a position and mark it in use; Update ages it each frame
 * while it is in use. When the particles stop, Update returns the instance to the idle state that
 * FxControlManager looks for.
 */
using UnityEngine;


public class FxObject : MonoBehaviour
{
    private int _id;
    private ParticleSystem _particleSystem;
    private bool _isInUse;
    private Transform _father;
    private float _playTime;//特效播放总时间
    /// <summary>
    /// Captured in Init and restored on every play, so scale changes picked up under a previous
    /// father don't carry over.
    /// </summary>
    private Vector3 _originalLocalScale;//初始化size

    public int ID { get { return _id; } }
    public ParticleSystem MainParticleSystem { get { return _particleSystem; } }
    public Transform Father { get { return _father; } }
    public float PlayTime { get { return _playTime; } set { _playTime = value; } }
    public bool IsPlaying { get { return _particleSystem.isPlaying; } }
    public bool IsInUse { get { return _isInUse; } set { _isInUse = value; } }

    public void Init(FxConfigContent fxConfigContent)
    {
        _id = fxConfigContent.Id;
        _particleSystem = transform.GetComponent<ParticleSystem>();
        var main = _particleSystem.main;
        // A looping system does not stop by itself, so it stays in use until it is recycled or
        // Stop is called.
        main.loop = fxConfigContent.IsLoop;  //如果是循环则记录循环
        _particleSystem.Stop();          //先停止特效
        _particleSystem.gameObject.SetActive(false);//备用特效都回收隐藏起来
        _playTime = 0;
        _originalLocalScale = transform.localScale;
    }

    /// <summary>
    /// 记录循环，更新播放的时间
    /// </summary>
    void Update()
    {
        if (!_isInUse) return;
        // isStopped covers both a finished non-looping effect and one halted through Stop; either
        // way the instance goes back to idle.
        if (_particleSystem.isStopped)
        {
            RecycleFxObject();
            return;
        }
        // Counts seconds since the last play; the manager compares this value when it must take
        // over a busy instance.
        _playTime += Time.deltaTime;
    }
    /// <summary>
    /// 使用世界坐标播放
    /// </summary>
    /// <param name="pos"></param>
    public void PlayInWorldPos(Vector3 pos)
    {
        transform.position = pos;
        transform.localScale = _originalLocalScale;
        gameObject.SetActive(true);
        _particleSystem.Play();
        _isInUse = true;
    }
    /// <summary>
    /// 使用局部坐标播放
    /// </summary>
    /// <param name="father"></param>
    /// <param name="localPos"></param>
    public void PlayInLoaclPos(Transform father, Vector3 localPos)
    {
        _father = father;
        transform.SetParent(father);
        transform.localPosition = localPos;
        transform.localScale = _originalLocalScale;
        gameObject.SetActive(true);
        _particleSystem.Play();
        _isInUse = true;
    }

    public void RecycleFxObject()
    {
        _particleSystem.Stop();
        gameObject.SetActive(false);
        // The manager's RecycleFxObject adds the reparenting. A recycle triggered from Update
        // leaves the object under its last father.
        IsInUse = false;
        PlayTime = 0;
    }
    private void OnDestroy()
    {
        FxControlManager.Instance.FxObjectBeenDestroy(this);
    }

    public void Stop()
    {
        _particleSystem.Stop();
    }
    public void Play()
    {
        _particleSystem.Play();
    }
}
