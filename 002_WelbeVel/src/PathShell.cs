/*
 * A shell that flies along a curve scaled from a template DOTweenPath to the horizontal distance
 * of its target. The template's waypoints are read as distance along x and height along y, against
 * baseDistance and baseHeight, which SetBaseValues reads from the template. DoPath stretches each
 * waypoint along the direction to the target by distance / baseDistance, scales its height above
 * baseHeight by the same factor, and tweens the transform along a CatmullRom path. SetTarget does
 * the same scaling but writes the result back into the template and plays it. baseDistance
 * divides, so it must be set before either method runs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.Audio;

public class PathShell : Projectile
{
    public float baseDuration;
    public float baseDistance;
    public float baseHeight;
    public DOTweenPath Path;

    private Tween pathTween;
    
    protected override void Awake()
    {
        base.Awake();
    }

    public override void SetProjectile (Transform start, Vector3 target, float dam, bool useDamageRadius, Action<Vector3> onHitCallback = null)
    {
        base.SetProjectile(start, target, dam, useDamageRadius, onHitCallback);
        
        DoPath(start.position, target);        
    }

    public void DoPath (Vector3 start, Vector3 target)
    {
        // There are three slots, so the template must have at most three waypoints or the loop
        // indexes past the array.
        Vector3[] newWayPoints = new Vector3[3];

        float distance = Vector3.Distance(new Vector3(target.x, 0, target.z), new Vector3(start.x, 0, start.z));
        // Height is ignored. For example, with a baseDistance of 100 and a target 150 away on the
        // ground plane, the multiplier is 1.5.
        float multiplier = distance / this.baseDistance;

        for (int i = 0; i < this.Path.wps.Count; i++)
        {
            var wp = this.Path.wps[i];
            float wpHeightDiff = wp.y - this.baseHeight;

            // vector to the target
            var dir = (target - start).normalized;

            float multiplierX = wp.x / this.baseDistance;

            // Example with baseDistance 100, multiplier 1.5 and a waypoint at x 50, 20 above
            // baseHeight: multiplierX is 0.5, so the point lies 75 along dir and 30 above
            // baseHeight. The y value is absolute and not relative to start.y.
            newWayPoints[i] = new Vector3(start.x + dir.x * this.baseDistance * multiplier * multiplierX,
                                          this.baseHeight + wpHeightDiff * multiplier,
                                          start.z + dir.z * this.baseDistance * multiplier * multiplierX);
        }

        // Duration scales like distance, so the multiplier of 1.5 gives 1.5 × baseDuration.
        float duration = this.baseDuration * multiplier;
        pathTween =
            transform.DOPath(newWayPoints, duration, PathType.CatmullRom, PathMode.Full3D, 2)
                     .SetLookAt(0.1f);
    }

    public void SetTarget (Vector3 start, Vector3 target)
    {
        float distance = Vector3.Distance(new Vector3(target.x, 0, target.z), new Vector3(start.x, 0, start.z));
        float multiplier = distance / this.baseDistance;

        for (int i = 0; i < this.Path.wps.Count; i++)
        {
            var wp = this.Path.wps[i];
            float wpHeightDiff = wp.y - this.baseHeight;

            var dir = (target - start).normalized;

            float multiplierX = wp.x / this.baseDistance;

            // The template is overwritten, so a later call scales from these values rather than
            // from the first ones.
            this.Path.wps[i] = new Vector3(start.x + dir.x * this.baseDistance * multiplier * multiplierX,
                                           this.baseHeight + wpHeightDiff * multiplier,
                                           start.z + dir.z * this.baseDistance * multiplier * multiplierX);

            Debug.Log(this.Path.wps[i]);
        }

        this.Path.duration = this.baseDuration * multiplier;
        this.Path.DOPlay();
    }

    public void SetBaseValues ()
    {
        // Creates the set baseline for the first time
        baseDuration = this.Path.duration;
        // The last waypoint's x is taken as the full range, which assumes the template is laid out
        // along x.
        baseDistance = this.Path.wps[this.Path.wps.Count - 1].x;
        baseHeight   = this.Path.transform.position.y;
    }

    protected override void SelfDestruct ()
    {
        base.SelfDestruct();

        // The tween is stopped so the pooled object does not keep moving along the old path.
        if (this.pathTween != null)
            this.pathTween.Kill();
    }
}
