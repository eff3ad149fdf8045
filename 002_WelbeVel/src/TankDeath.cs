/*
 * Ends a tank: after the base death logic it disables driving, navigation and the behaviour tree,
 * zeroes the velocity, and destroys the object after TimeBeforeDespawn seconds.
 */
using UnityEngine;
using System.Collections;
using WelbeVel.Utility;

public class TankDeath : Death
{
    public float TimeBeforeDespawn = 5;

    protected override void DoDeath()
    {
        base.DoDeath();
        StartCoroutine(Despawn());

        GetComponent<EVP.VehicleController>().enabled = false;
        GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().enabled = false;
        GetComponentInChildren<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    IEnumerator Despawn()
    {
        // The wait is in scaled game time.
        yield return new WaitForSeconds(TimeBeforeDespawn);

        Destroy(gameObject);
    }
}
