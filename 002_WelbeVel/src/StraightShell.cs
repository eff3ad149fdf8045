/*
 * A shell that flies straight along its forward axis toward the target, with its speed eased down
 * to half over five seconds. Once it is more than 1000 units from its launch point it starts to
 * pitch. SetProjectile records the start, aims, and restarts the slowdown tween, and FixedUpdate
 * drives the velocity.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Utility;

public class StraightShell : Projectile
{
    private Rigidbody rbody;
    private Tween tween;
    private Vector3 startpos;

    public Ease EaseType;

    private float speed;
    public float CompleteSpeed = 25f;

    protected override void Awake()
    {
        base.Awake();

        this.speed = this.CompleteSpeed;

        rbody = base.GetComponent<Rigidbody>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // A pooled shell must not keep velocity, spin or a slowed speed from its last flight.
        this.rbody.velocity = Vector3.zero;
        this.rbody.angularVelocity = Vector3.zero;
        this.speed = this.CompleteSpeed;
    }

    public override void SetProjectile(Transform start, Vector3 target, float dam, bool useDamageRadius, System.Action<Vector3> onHitCallback = null)
    {
        base.SetProjectile(start, target, dam, useDamageRadius, onHitCallback);
        // The distance check measures from the start transform's position, not from the shell's
        // own position.
        this.startpos = start.position;

        if (this.tween != null)
            this.tween.Kill();

        transform.LookAt(target);

        this.tween =
            DOTween.To(() => this.speed, x => this.speed = x, this.CompleteSpeed / 2f, 5f);
    }

    void FixedUpdate()
    {
        this.rbody.velocity = transform.forward * this.speed;
        var distVector = this.startpos - this.transform.position;

        // 1000000 is 1000 squared, so the comparison works on distance without a square root.
        if (distVector.sqrMagnitude > 1000000)
        {
            // Past that range the shell turns about its local x axis by 2.5 degrees per second.
            this.transform.Rotate(Vector3.right * Time.deltaTime * 2.5f);
        }
    }

    private void Complete()
    {
        this.tween.Kill();
        this.SelfDestruct();
    }
}
