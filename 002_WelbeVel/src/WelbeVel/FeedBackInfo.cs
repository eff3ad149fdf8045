using System;
using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// What FeedBackManager.spawnFeedback spawns: the icons' currency, start, speed and amount, set
    /// with chained setters.
    /// </summary>
    public class FeedBackInfo
    {
        /// <summary>
        /// Gold credits hard currency, Cash soft currency; None spawns nothing.
        /// </summary>
        public enum FeedBackType
        {
            None,
            Gold,
            Cash
        }

        public FeedBackType Type;
        public Vector3 StartPosition;
        /// <summary>
        /// How far from StartPosition, in x and y, each icon may start.
        /// </summary>
        public float Spread;
        public int Speed;
        public ulong Amount;
        /// <summary>
        /// When set, at most LimitAmount icons are spawned, each carrying a share of Amount.
        /// </summary>
        public bool LimitFeedback;
        public int LimitAmount;
        public float TimeBetweenDeploy;
        public bool CurveLeft;
        public int CurveOffsetX;
        public int CurveOffsetY;
        public Action OnDeploy;
        public Action<GameObject> OnTravel;
        public Action<FeedBackObject> OnArrive;

        public FeedBackInfo setType(FeedBackType type) { Type = type; return this; }
        public FeedBackInfo setStartPosition(Vector3 startPosition) { StartPosition = startPosition; return this; }
        public FeedBackInfo setSpread(float spread) { Spread = spread; return this; }
        public FeedBackInfo setSpeed(int speed) { Speed = speed; return this; }
        public FeedBackInfo setAmount(ulong amount) { Amount = amount; return this; }
        public FeedBackInfo setLimitFeedback(bool limitFeedback) { LimitFeedback = limitFeedback; return this; }
        public FeedBackInfo setLimitAmount(int limitAmount) { LimitAmount = limitAmount; return this; }
        public FeedBackInfo setTimeBetweenDeploy(float time) { TimeBetweenDeploy = time; return this; }
        public FeedBackInfo setCurveLeft() { CurveLeft = true; return this; }
        public FeedBackInfo setCurveOffsetX(int offset) { CurveOffsetX = offset; return this; }
        public FeedBackInfo setCurveOffsetY(int offset) { CurveOffsetY = offset; return this; }
    }
}
