/*
 * Spawns pooled UI icons that fly to the gold or cash counter and credit currency when they
 * arrive. spawnFeedback is static and starts a coroutine on the single instance stored in Awake,
 * so Awake must have run first. The coroutine spawns icons one at a time, waiting
 * TimeBetweenDeploy between them, and each FeedBackObject adds its share to the account when it
 * reaches the counter. When the icon count is capped, the part of the amount the icons can't carry
 * is credited directly after the last icon is spawned.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Pool.Api;
using WelbeVel.Pool.Impl;

[RequireComponent(typeof(ComponentPool))]
public class FeedBackManager : MonoBehaviour
{
    private static FeedBackManager _instance;
    private static ComponentPool _pool;

    [SerializeField] private Transform parent;
    [SerializeField] private GameObject feedbackObject;
    [SerializeField] private Sprite goldSprite;
    [SerializeField] private Sprite cashSprite;

    [SerializeField] private RectTransform goldPosition;
    [SerializeField] private RectTransform cashPosition;

    private void Awake()
    {
        _instance = this;
        _pool = base.GetComponent<ComponentPool>();
        // Registers the feedback prefab with the pool, so later Pop calls hand out reusable
        // FeedBackObject instances.
        _pool.Instantiation(feedbackObject.GetComponent<FeedBackObject>(), 3, true, true, true);
    }public static void spawnFeedback(FeedBackInfo info)
{
    // None is filtered out here, so the switch's None case never runs, and any type other than
    // Gold or Cash starts no coroutine.
    if (info.Type == FeedBackInfo.FeedBackType.None) return;

    IEnumerator feedbackActions = null;

    switch (info.Type)
    {
        case FeedBackInfo.FeedBackType.None:
            break;

        case FeedBackInfo.FeedBackType.Gold:
            feedbackActions = _instance.spawnCurrencyFeedbackTimed(info, _instance.goldPosition, _instance.goldSprite);
            _instance.StartCoroutine(feedbackActions);
            break;
        case FeedBackInfo.FeedBackType.Cash:
            feedbackActions = _instance.spawnCurrencyFeedbackTimed(info, _instance.cashPosition, _instance.cashSprite);
            _instance.StartCoroutine(feedbackActions);
            break;
    }
}

    private IEnumerator spawnCurrencyFeedbackTimed(FeedBackInfo info, RectTransform endPosition, Sprite feedbackSprite)
    {
        // The counter's world position is read once, so every icon in the burst heads to where the
        // counter was when the burst began.
        Vector3 targetPosition = calculateUIPosition(endPosition);
        int spawnAmount = calculateSpawnAmount(info);
        ulong amountPerFeedbackObject = calculateAmountPerFeedbackObject(info);
        for (int index = 0; index < spawnAmount; index++)
        {
            Vector3 startPosition = randomizePosition(info.StartPosition, info.Spread);
            GameObject feedback = createCurrencyFeedbackObject(startPosition, parent, feedbackSprite, info);
            // Zeroes the local z after reparenting, so the icon lies on the canvas plane.
            feedback.GetComponent<RectTransform>().localPosition = new Vector3(feedback.GetComponent<RectTransform>().localPosition.x, feedback.GetComponent<RectTransform>().localPosition.y, 0);
            
            feedback.GetComponent<FeedBackObject>().init(targetPosition, info.Type, info.Speed, amountPerFeedbackObject, info.CurveOffsetX, info.CurveOffsetY);
            yield return new WaitForSeconds(info.TimeBetweenDeploy);
        }
        // Runs as soon as the last icon has been spawned, not when the icons arrive.
        addLostCurrency(info);
    }

    #region Functions
    /// <summary>
    /// With LimitFeedback on and Amount above LimitAmount, at most LimitAmount icons spawn;
    /// otherwise one icon spawns per unit of Amount. Example: Amount 25 with LimitAmount 10 gives
    /// 10 icons.
    /// </summary>
    private static int calculateSpawnAmount(FeedBackInfo info) => info.LimitFeedback && (int)info.Amount > info.LimitAmount ? info.LimitAmount : (int)info.Amount;

    /// <summary>
    /// Each capped icon carries floor(Amount / LimitAmount): 25 / 10 gives 2, so the 10 icons carry
    /// 20 between them.
    /// </summary>
    private static ulong calculateAmountPerFeedbackObject(FeedBackInfo info) => info.LimitFeedback && (int)info.Amount > info.LimitAmount ? (ulong)Mathf.Floor((float)info.Amount / info.LimitAmount) : 1;
    
    private static void addLostCurrency(FeedBackInfo info)
    {
        if (info.LimitFeedback && (int)info.Amount > info.LimitAmount)
        {
            // The remainder, 25 % 10 = 5, is credited here and brings the total to 25: soft
            // currency for Cash, hard currency for Gold.
            if (info.Type == FeedBackInfo.FeedBackType.Cash) Account.Instance.SoftCurrency += (int)(info.Amount % (ulong)info.LimitAmount);
            else if (info.Type == FeedBackInfo.FeedBackType.Gold) Account.Instance.HardCurrency += (int)(info.Amount % (ulong)info.LimitAmount);
        }
    }

    private static Vector3 calculateUIPosition(RectTransform rTransform) => rTransform.position;

    private static Vector3 randomizePosition(Vector3 position, float offset, bool doZ = false)
    {
        float x = UnityEngine.Random.Range(position.x - offset, position.x + offset);
        float y = UnityEngine.Random.Range(position.y - offset, position.y + offset);
        // z stays 0 unless doZ is set, and the one call in this class leaves it off.
        float z = doZ ? UnityEngine.Random.Range(position.z - offset, position.z + offset) : 0;

        return new Vector3(x, y, z);
    }

    private static GameObject createBoosterFeedbackObject(Vector3 _position, Transform _parent, Sprite _sprite, FeedBackInfo _feedbackInfo)
    {
        GameObject obj = (_pool.Pop(_position, Quaternion.identity) as FeedBackObject).gameObject;

        obj.transform.SetParent(_parent);
        obj.GetComponent<Image>().sprite = _sprite;
        obj.transform.localScale = new Vector3(2, 2, 1);
        obj.GetComponent<FeedBackObject>().addCallbacks(_feedbackInfo.OnDeploy, _feedbackInfo.OnTravel, _feedbackInfo.OnArrive);

        return obj;
    }

    private static GameObject createCurrencyFeedbackObject(Vector3 _position, Transform _parent, Sprite _sprite, FeedBackInfo _feedbackInfo)
    {
        GameObject obj = (_pool.Pop(_position, Quaternion.identity) as FeedBackObject).gameObject;

        obj.transform.SetParent(_parent);
        obj.GetComponent<Image>().sprite = _sprite;
        
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.GetComponent<FeedBackObject>().addCallbacks(_feedbackInfo.OnDeploy, _feedbackInfo.OnTravel, _feedbackInfo.OnArrive);
        return obj;
    }
    #endregion


}
