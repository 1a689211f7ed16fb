/*
 * Brings a bird in to the player, keeps it attached while the player moves, then sends it away.
 * StartFlight puts the bird 7 units back along the player's DistanceAxis and 7 units up, then
 * tweens it to the player. When it arrives, _fixToPlayer is set and the sounds start. From then
 * on, Update copies the player's transform every frame. EndFlight only acts while the bird is
 * attached.
 */
using _WildCity;
using DG.Tweening;
using MiveRix;
using UnityEngine;

public class Bird : Singleton<Bird>
{
    [SerializeField]
    private AudioClip _pickupSound = default(AudioClip);

    [SerializeField]
    private AudioClip _flightLoop;

    private bool _fixToPlayer;
    private Tweener _endTween;
    private AudioSource _loop;
    
    public void StartFlight()
    {
        // Completes a leftover exit tween so it cannot keep moving the bird after the bird is
        // repositioned below.
        if (_endTween != null && _endTween.IsActive())
        {
            _endTween.Complete();
        }
        transform.position = Player.Instance.transform.position - _WildCity.Player.Instance.DistanceAxis * 7 + new Vector3(0, 7, 0);
        transform.rotation = Player.Instance.transform.rotation;

        this.DelayExec(0, () =>
        {
            // SetSpeedBased makes 10 a speed rather than a duration. The target is the player's
            // position when the tween starts, and Update snaps the bird to the player once it
            // arrives.
            transform.DOMove(_WildCity.Player.Instance.transform.position, 10).OnComplete(() =>
            {
                _fixToPlayer = true;
                Singleton<AudioManager>.Instance.PlayEffect(_pickupSound);
                // _loop is kept so EndFlight can stop the looping sound.
                _loop = Singleton<AudioManager>.Instance.PlayEffect(_flightLoop,looping:true);
            }).SetEase(Ease.Linear).SetSpeedBased();
        });
    }

    void Update()
    {
        if (_fixToPlayer)
        {
            transform.position = Player.Instance.transform.position;
            transform.rotation = Player.Instance.transform.rotation;
        }
    }

    public void EndFlight()
    {
        if (_fixToPlayer)
        {
            _loop.Stop();
            Destroy(_loop);
            _fixToPlayer = false;
            var endPos = transform.position + Player.Instance.DistanceAxis * 30;
            endPos.y += 20;
            // The exit tween is kept so a new StartFlight can complete it first.
            _endTween = transform.DOMove(endPos, 10).SetEase(Ease.Linear).SetSpeedBased();
        }
    }
}
