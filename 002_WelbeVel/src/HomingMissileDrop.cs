/*
 * BombDrop variant whose volley is a single homing missile. Awake takes the shell from Database
 * and the Airstrike special's damage, and FireAway launches one projectile at the target and then
 * reloads.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;


public class HomingMissileDrop: BombDrop
{

	private float damage;



	protected override void Awake()

	{

		Bomb = Database.Instance.GetProjectile( ProjectileType.HomingMissile ).Shell;



		damage = EventManager.RequestSpecialDamage( SpecialType.Airstrike );

	}



	protected override IEnumerator FireAway( Transform target )

	{

		isFiring = true;



		Attack( target );



		StartCoroutine( Reload() );

		yield return null;

	}



	public virtual void Attack( Transform target )

	{

		// The projectile is spawned through EventManager and moved to the dropper before
		// SetProjectile aims it at the target's current position.
		GameObject projectile = EventManager.RequestSpawnProjectile( Bomb );

		projectile.transform.position = transform.position;



		HomingAirstrike airstrike = projectile.GetComponent<HomingAirstrike>();

		airstrike.SetProjectile( target, target.position, damage, true, null );

	}

}
