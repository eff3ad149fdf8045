/*
 * Tracks objects that enter this trigger and picks which one to shoot. Each entry is keyed by the
 * entering collider's root transform, so a root with several colliders is listed once per
 * collider. While the list is non-empty, a coroutine runs every 0.5 s: it sorts the targets by
 * current health, drops dead ones and reports the weakest living target, or null, through
 * FireOnEnemy.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class EnemyDetection : MonoBehaviour 
{
    private Transform curTarget;
    private List<Target> targets = new List<Target>();
    
    public FireEvent FireOnEnemy = new FireEvent();

    public void OnTriggerEnter(Collider other)
    {
        Target target = new Target(other.transform.root);
        targets.Add(target);

        // The coroutine starts only when the list goes from empty to one entry, so it never runs
        // twice.
        if(targets.Count == 1)
            StartCoroutine("LoopThroughTargets");
    }

    public void OnTriggerExit(Collider other)
    {
        targets.Remove(targets.Find(x => x.Enemy == other.transform.root));

        if(targets.Count == 0)
            StopCoroutine("LoopThroughTargets");

		// Clearing curTarget and sending null tells listeners to stop firing at the object that
		// left.
		if(curTarget == other.transform.root)
		{
			curTarget = null;
			if (FireOnEnemy != null) {
				FireOnEnemy.Invoke (null);
			}
		}
    }

    IEnumerator LoopThroughTargets()
    {
        while(targets.Count > 0)
        {
            // if there are Multiple targets sort by health. Remove anything that's dead
            if (targets.Count > 1) {
                targets.Sort ((Target x, Target y) => {return x.Health.CurrentHealth.CompareTo (y.Health.CurrentHealth);});
                // Sorting puts dead targets first, so removal stops at the first living one. For
                // example, healths 0, 30 and 80 leave 30 as the target. With a single entry no
                // pruning happens, so a dead lone target yields null.
                while (targets.Count > 0 && !targets [0].Health.IsAlive ()) {
                    targets.RemoveAt (0);
                }
            }

            // validate if there is a target to choose from if so assign it to the current target
            curTarget = targets.Count > 0 && targets[0].Health.IsAlive() ? targets[0].Enemy : null;

            if(FireOnEnemy != null)
                FireOnEnemy.Invoke(curTarget);

            yield return new WaitForSeconds(0.5f);
        }
    }

    private class Target
    {
        public Transform Enemy;
        public Health Health;

        public Target(Transform t)
        {
            Enemy = t;
            Health = t.GetComponent<Health>();
        }
    }

    public class FireEvent : UnityEvent<Transform>{}
}
