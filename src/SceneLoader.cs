/*
 * Smooths an async scene load into a progress value for a loading bar and holds the new scene back
 * until asked to show it. Callers call BindScene, then StartLoading, poll CurProcess and
 * IsLoadComplete, and finally call ShowScene.
 */
using System;
using System.Collections;
using SceneMoudle;
using UnityEngine;

public class SceneLoader : MonoBehaviour {

    private AsyncOperation _asyncOperation;

    private float _curProcess;
    private float _aimProcess;

    private float _smoothTime = 0.5f;
    private float _aimProcessCoe;
    private float _aimProcessOffset;

    private Stage _stage;

    private float _proVelocity;

    private bool _isInit;
    public Action TwoStageHandle;
    public Action ThreeStageHandle;
    public Action FourStageHandle;

    /// <summary>
    /// Can exceed 1, since the Complete stage keeps easing toward 2.
    /// </summary>
    public float CurProcess{get { return _curProcess; }}
    public bool IsLoadComplete { get { return _stage == Stage.Complete; } }
    public Stage LoadStage
    {
        get { return _stage; }
        set { _stage = value; }
    }

    public void BindScene(string nextSceneName, float curProcess)
    {
        _stage = Stage.Four;
        _curProcess = curProcess;
        // Maps the async progress onto a target that starts at curProcess + 0.05. For example,
        // from 0.3 the factor is 0.6 / 0.9 ≈ 0.67, so progress 0.9 gives a target of 0.95.
        _aimProcessCoe = (0.9f - _curProcess) / 0.9f;
        _aimProcessOffset = _curProcess + 0.05f;
        _asyncOperation = SceneManager.Instance.LoadSceneAsync(nextSceneName);
        // Holding activation keeps Unity's reported progress at 0.9 until ShowScene releases it.
        _asyncOperation.allowSceneActivation = false;
    }

    public void StartLoading()
    {
        // Update does nothing before this, and the async operation exists only after BindScene, so
        // BindScene must come first.
        _isInit = true;
    }

    public enum Stage
    {
        One = 0,
        Two,
        Three,
        Four,
        Complete
    }

    void Update()
    {

        if (!_isInit) { return; }

        switch (_stage)
        {
            case Stage.Four:
                _aimProcess = _asyncOperation.progress * _aimProcessCoe + _aimProcessOffset;
                _curProcess = Mathf.SmoothDamp(_curProcess, _aimProcess, ref _proVelocity,
                    _smoothTime);
                // Progress 0.9 maps to 0.95 whatever the start value, so SmoothDamp passes this
                // threshold once loading stalls at 0.9.
                if (_curProcess >= 0.9f)
                {
                    _stage = Stage.Complete;
                }
                break;
            case Stage.Complete:
                _curProcess = Mathf.SmoothDamp(_curProcess, 2f, ref _proVelocity, _smoothTime);
                break;
        }

    }

    public void ShowScene()
    {
        // Activation is released after 0.1 seconds of scaled time via a coroutine on this
        // component.
        StartCoroutine(WaitToShowScene(0.1f));
    }

    private IEnumerator WaitToShowScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        _asyncOperation.allowSceneActivation = true;
    }
}
