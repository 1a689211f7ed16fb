/*
 * Runs a full-screen loading transition: the camera's orthographic size grows from almost zero, a
 * centre sprite fades in, and the stored action runs once the zoom has finished. Hide plays the
 * same zoom in reverse and then turns the camera off. Every tween uses unscaled time, so the
 * transition also plays while the game is paused.
 */
using DG.Tweening;
using MiveRix;
using System;
using UnityEngine;

public class LoadingManager : Singleton<LoadingManager>
{
    private Action _loadingAction;
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private SpriteRenderer _centerSprite;
    [SerializeField]
    private Ease _easeIn;
    [SerializeField]
    private Ease _easeOut;
    [SerializeField]
    private float _duration = 2f;

    protected override void Awake()
    {
        // A later copy destroys its whole root before base.Awake can register it, so only the
        // first copy persists across scene loads.
        if (_instance != null)
        {
            UnityEngine.Object.Destroy(transform.root.gameObject);
            return;
        }
        base.Awake();
        UnityEngine.Object.DontDestroyOnLoad(transform.root.gameObject);
        Hide();
    }

    public void Show(Action loadingAction)
    {
        this._loadingAction = loadingAction;
        _camera.enabled = true;
        _camera.orthographicSize = 0.001f;
        _camera.DOOrthoSize(14, _duration).SetEase(_easeIn).SetUpdate(true);
        LoadingSpinner.Show();
        // With the default 2 s duration, the sprite waits 1.5 s and then fades in over 0.5 s, so
        // it is fully visible as the zoom ends.
        DOTween.Sequence().AppendInterval(_duration * 0.75f).Append(_centerSprite.DOFade(1, _duration * 0.25f)).SetUpdate(true);
        this.DelayExec(_duration, StartLoadingAction, true, false);
    }

    public void Hide()
    {
        _camera.enabled = true;
        _camera.DOOrthoSize(0.001f, _duration).SetEase(_easeOut).SetUpdate(true);
        _centerSprite.DOFade(0, _duration * 0.25f).SetUpdate(true);
        this.DelayExec(_duration, () =>
        {
            LoadingSpinner.Hide();
            _camera.enabled = false;
        }, true, false);
    }
    /// <summary>
    /// Runs the action given to Show at most once, because it is cleared right after the call.
    /// </summary>
    public void StartLoadingAction()
    {
        if (_loadingAction != null)
        {
            _loadingAction();
            _loadingAction = null;
        }
    }
}
