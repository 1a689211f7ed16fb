/*
 * Slides a full-screen menu tab horizontally in or out with a DOTween move, using
 * MainMenuController's transition duration; outside play mode it snaps into place instead. Each
 * call kills the tab's running tween first, so two moves never fight over the position and a late
 * OnComplete can't hide a tab that has just re-entered.
 */
using DG.Tweening;
using MiveRix;
using UnityEngine;

public class MenuTab : MonoBehaviour
{
    [SerializeField] private Canvas _canvas;
    [SerializeField] private bool _deactivateOnFirstStart = true;
    private Tween _tween;

    public RectTransform RectTransform { get; private set; }

    private void Awake() { RectTransform = GetComponent<RectTransform>(); }

    public void Start()
    {
        if(_deactivateOnFirstStart)
            gameObject.SetActive(false);
    }

    public void LeaveScreen(int direction)
    {
        // Only the sign is kept, and Mathf.Sign counts zero as positive, so 0 behaves like 1.
        direction = (int) Mathf.Sign(direction);

        if(Application.isPlaying)
        {
            if(_tween != null)
                _tween.Kill();

            // Direction 1 sends the tab to x = -1080 and direction -1 to x = 1080.
            var pos = transform.localPosition.SetX(-direction * 1080);
            _tween = transform.DOLocalMove(pos, Singleton<MainMenuController>.Instance.TransitionDuration).SetEase(Ease.InOutSine).OnComplete(() => { gameObject.SetActive(false); });
        }
        else
        {
            transform.localPosition = transform.localPosition.SetX(0);
            gameObject.SetActive(false);
        }
    }

    public void EnterScreen(int direction)
    {
        direction = (int) Mathf.Sign(direction);

        var pos = transform.localPosition.SetX(0);

        if(Application.isPlaying)
        {
            if(_tween != null)
                _tween.Kill();

            gameObject.SetActive(true);
            // Starts on the side opposite where LeaveScreen with the same direction sends a tab,
            // so one direction moves both tabs the same way.
            transform.localPosition = transform.localPosition.SetX(direction * 1080);
            _tween = transform.DOLocalMove(pos, Singleton<MainMenuController>.Instance.TransitionDuration).SetEase(Ease.InOutSine);
        }
        else
        {
            transform.localPosition = pos;
            gameObject.SetActive(true);
        }
    }
}
