/*
 * A shell that arcs to a target with three DOTween moves. x and z ease out toward the target while
 * y follows an AnimationCurve toward a point above the target. Each y tween update turns the shell
 * to face opposite its movement in that frame. Flight time is distance / 300, a long-range curve
 * is used beyond 400 units, and the shell self-destructs when the y tween completes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.Audio;

public class TrajectoryShell : Projectile
{
    public AnimationCurve TrajectoryCurve;
    public AnimationCurve CloseDistanceTrajectory;
    private float angle;
    private Rigidbody rbody;

    private Vector3 _target;

    private float flightTime;

    private float targetY;
    private float startY;

    private Tween trajTween;

    private Vector3 step;
    private Vector3 lastPos;

    protected override void Awake()
    {
        base.Awake();
        rbody = base.GetComponent<Rigidbody>();
    }

    public override void SetProjectile(Transform start, Vector3 target, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        base.SetProjectile(start, target, dam, useDamageRadius, onHitCallback);

        this._target = target;

        // The distance is measured from the shell's current position, not from start.
        float _dist = Vector3.Distance(transform.position, target);
        // For example, a distance of 600 gives a flight of 2 seconds.
        flightTime = _dist / 300f;

        // A distance of exactly 400 still uses the close-range curve.
        AnimationCurve t_curve = (_dist > 400) ? this.TrajectoryCurve : this.CloseDistanceTrajectory;

        // 600 / 8 gives 75. 100 / 8 gives 12.5, which is raised to 20, and 1000 / 8 gives 125,
        // which is capped at 80.
        float arcHeight = Mathf.Clamp(_dist / 8f, 20f, 80f);

        targetY = target.y + arcHeight;

        step = (target - transform.position).normalized * flightTime;

        this.transform.DOMoveX(target.x, flightTime, false).SetEase(Ease.OutCubic);
        this.transform.DOMoveZ(target.z, flightTime, false).SetEase(Ease.OutCubic);

        startY = this.transform.position.y;
        lastPos = this.transform.position;
        trajTween =
            this.transform.DOMoveY(this.targetY, flightTime, false)
                         .SetEase(t_curve)
                         .OnUpdate(TrajectoryUpdate)
                         .OnComplete(OnComplete);
    }

    void TrajectoryUpdate()
    {
        Vector3 _dif = transform.position - lastPos;

        // The difference from the last position gives the movement direction, and the shell's
        // forward is set opposite to it.
        transform.rotation = Quaternion.LookRotation(-_dif);

        // Storing the position makes the next update measure only that frame's movement.
        lastPos = transform.position;
    }

    void OnComplete()
    {
        this.SelfDestruct();
    }
}
