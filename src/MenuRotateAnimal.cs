/*
 * Spins the menu's animal model about its own up axis at _speed degrees per second, but pauses
 * that spin for one second after any drag. During that second a release keeps the model turning at
 * a speed that eases to zero. Drag distance is divided by the device's dots per centimetre, so the
 * same finger move turns the model equally on any screen density.
 */
using MiveRix;
using UnityEngine;

public class MenuRotateAnimal : Singleton<MenuRotateAnimal>
{
    private float _manualRot;
    private float _manualRotMax;
    private int   _manualSpinMultiplier = 500;
    private float _pauseRot;
    private float _dragMove;

    [SerializeField] private float _speed = 50;

    private void Update()
    {
        if(!PlayerInventory.HasLoaded)
            return;

        // A touch moving on the menu turns the model by its horizontal move; its release spins on
        // with the last move.
        if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if(touch.phase == TouchPhase.Began)
                _dragMove = 0;
            else if(touch.phase == TouchPhase.Moved)
                CustomRotate(_dragMove = touch.deltaPosition.x);
            else if(touch.phase == TouchPhase.Ended && _dragMove != 0)
                CustomRotateEnd(_dragMove);
        }

        if(_pauseRot > 0)
        {
            _pauseRot -= Time.deltaTime;
            if(Mathf.Abs(_manualRot) > 0)
            {
                transform.Rotate(Vector3.up, _manualRot * Time.deltaTime, Space.Self);
                // As _pauseRot falls from 1 to 0, the factor 1 - _pauseRot climbs from 0 to 1, so
                // the release speed drops from _manualRotMax to zero over that second.
                _manualRot = Mathf.Lerp(_manualRotMax, 0, 1 - _pauseRot);
            }
        }
        else
            transform.Rotate(Vector3.up, _speed * Time.deltaTime, Space.Self);
    }

    public void CustomRotate(float distance)
    {
        _pauseRot = 1;
        // A new drag ends the spin of an earlier release.
        _manualRot = 0;
        transform.Rotate(Vector3.up, distance / DisplayDevice.DotsPerCentimeter * _manualSpinMultiplier * Time.deltaTime, Space.Self);
    }

    public void CustomRotateEnd(float distance)
    {
        _pauseRot     = 1;
        // A 20-pixel release on a 100 dots-per-centimetre screen gives 20 / 100 * 500 = 100
        // degrees per second.
        _manualRot    = distance / DisplayDevice.DotsPerCentimeter * _manualSpinMultiplier;
        _manualRotMax = distance / DisplayDevice.DotsPerCentimeter * _manualSpinMultiplier;
    }
}
