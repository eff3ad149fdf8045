using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Pool.Api;
using WelbeVel.Pool.Impl;


/// <summary>
/// A pooled UI icon that curves toward a counter and credits its amount when it gets there.
/// </summary>
public class FeedBackObject : PoolableItem
{
    #region  Private
    private Vector3 _endPosition;

    private Vector3 _curvePosition;
    private Vector3 _curveMovePosition;
    private Vector3 _tempStartPosition;

    private bool _move;
    private FeedBackInfo.FeedBackType _currencyType;

    private int _speed;
    private ulong _amount;

    //Will hold the RectTransform component on this gameObject.
    private RectTransform rectTransform;

    //On deploy callback that will hold all functions unrelated to the transform or feedback state.
    private Action OnDeploy;

    //On travel callback that will hold all functions related to the transform.
    private Action<GameObject> OnTravel;

    //On arrive callback that will hold all functions related to triggers.
    private Action<FeedBackObject> OnArrive;

    //Same as the above just used to save the callbacks for reset usage.
    private Action _SaveOnDeploy;
    private Action<GameObject> _SaveOnTravel;
    private Action<FeedBackObject> _SaveOnArrive;
    #endregion

    private void Awake()
    {
        //Load the RectTransform
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        //Check for travel
        if (_move)
        {
            //Handle movement
            moveCurve(_speed, 100);

            //Draw debug line for the end position
            Debug.DrawLine(transform.position, _endPosition, Color.green);

            //Check for arrive
            if (Vector2.Distance(rectTransform.position, _endPosition) < 0.1f)
            {
                //OnArrive callback.
                if (OnArrive != null) OnArrive(GetComponent<FeedBackObject>());
                //Add the currency before hiding it.
                addCurrency();
                //State
                _move = false;
                //Remove the saved callbacks.
                removeCallbacks();
                //Set ready which will hide it for later re-usage.
                Ready();
            }

            //OnTravel callback.
            if (OnTravel != null) OnTravel(gameObject);
        }
    }


    /// <summary>
    /// Must be called after the object is placed, because the start and curve points are read from
    /// the current position.
    /// </summary>
    public void init(Vector3 posToMoveTo, FeedBackInfo.FeedBackType currencyData, int speed, ulong amount, int curveOffsetX, int curveOffsetY)
    {
        //Set state
        _move = true;

        //Load input
        _endPosition = posToMoveTo;
        _currencyType = currencyData;
        _speed = speed;
        _amount = amount;

        //Set the position to be used over processes.
        _tempStartPosition = transform.position;
        _curvePosition = calculateCurvePosition(rectTransform.position, posToMoveTo, curveOffsetX, curveOffsetY);
    }

    /// <summary>
    /// Handlers accumulate with +=, and a copy is saved so removeCallbacks can detach exactly what
    /// was added.
    /// </summary>
    public void addCallbacks(Action deploy, Action<GameObject> travel, Action<FeedBackObject> arrive)
    {
        if (deploy != null)
        {
            OnDeploy += deploy;
            _SaveOnDeploy += deploy;
        }
        if (travel != null)
        {
            OnTravel += travel;
            _SaveOnTravel += travel;
        }
        if (arrive != null)
        {
            OnArrive += arrive;
            _SaveOnArrive += arrive;
        }
        //Once every callback have been injected, trigger deploy if not null.
        if (OnDeploy != null) OnDeploy();
    }

    private void removeCallbacks()
    {
        OnDeploy -= _SaveOnDeploy;
        OnTravel -= _SaveOnTravel;
        OnArrive -= _SaveOnArrive;
        _SaveOnDeploy = null;
        _SaveOnTravel = null;
        _SaveOnArrive = null;
    }

    /// <summary>
    /// Add the default currency according to the current type.
    /// </summary>
    private void addCurrency()
    {
        if (_currencyType == FeedBackInfo.FeedBackType.Cash) Account.Instance.SoftCurrency += (int)_amount;
        else if (_currencyType == FeedBackInfo.FeedBackType.Gold) Account.Instance.HardCurrency += (int)_amount;
    }


    #region Movement Logic
    /// <summary>
    /// The control point sits midway in y, jittered by ±randomOffset. Upward paths are offset by
    /// xOffset and by -yOffset. Downward paths are offset by about +2 in x and by +yOffset.
    /// </summary>
    private Vector3 calculateCurvePosition(Vector3 start, Vector3 end, float xOffset, float yOffset, float randomOffset = 0.5f)
    {
        //Check for upwards.
        if (start.y < end.y)
        {
            //Calculate half y
            float halfY = start.y + (end.y - start.y) / 2.0f;

            //Return point
            return new Vector3(UnityEngine.Random.Range(xOffset - randomOffset, xOffset + randomOffset) + start.x, UnityEngine.Random.Range(halfY - randomOffset, halfY + randomOffset) - yOffset, 0);
        }
        //Check for downwards.
        else if (start.y >= end.y)
        {
            //Calculate half y
            float halfY = end.y + (start.y - end.y) / 2.0f;

            //Calculate x
            float x = this.getRandomLeftCurve(randomOffset) + start.x;

            //Check for direction downwards.
            return new Vector3(x, UnityEngine.Random.Range(halfY - randomOffset, halfY + randomOffset) + yOffset, 0);
        }

        //Return default position
        return Vector3.zero;
    }

    /// <summary>
    /// The control point slides toward the end at full speed while the icon chases it. The result
    /// is a bend that straightens out as both converge.
    /// </summary>
    private void moveCurve(float speed, int curveWeight)
    {
        //Move smoothly from the player to the curve.
        _curveMovePosition = Vector3.MoveTowards(rectTransform.position, _curvePosition, (speed / curveWeight) * Time.deltaTime);

        //Move smoothly from the curve to the destination at a fixed speed.
        _curvePosition = Vector3.MoveTowards(_curvePosition, _endPosition, _speed * Time.deltaTime);

        // The icon's per-frame step is speed plus speed/curveWeight. For example, speed 500 with
        // weight 100 gives 505 units per second.
        rectTransform.position = Vector3.MoveTowards(_curveMovePosition, _curvePosition, _speed * Time.deltaTime);
    }

    private float getRandomLeftCurve(float randomOffset) => UnityEngine.Random.Range(2.0f - randomOffset, 2.0f + randomOffset);
    private float getRandomRightCurve(float randomOffset) => -getRandomLeftCurve(randomOffset);
    #endregion
}
