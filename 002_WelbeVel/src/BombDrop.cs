/*
 * Weapon that, on Use, spawns Amount copies of the Bomb prefab at its own position, one every
 * Frequency seconds, and then blocks use for ReloadTime seconds. The isFiring and reloading flags
 * gate Use, so a call during a volley or a reload is ignored. Subclasses override FireAway to
 * change what a volley does.
 */
using System.Collections;



using System.Collections.Generic;

using UnityEngine;



public class BombDrop: MonoBehaviour, IFireLoad
{
	public GameObject Bomb;
	
	public int Amount = 5;

	public float Frequency = 0.5f;

	public float ReloadTime = 5f;



	protected bool reloading = false;

	protected bool isFiring = false;



	public bool IsReloading

	{

		get { return reloading; }

	}



	public bool IsFiring

	{

		get { return isFiring; }

	}

	



	protected virtual void Awake()

	{

	}



	public void Use( Transform target )

	{

		if(!isFiring)

		{

			if(!IsReloading)

				StartCoroutine( FireAway( target ) );

		}

	}



	protected virtual IEnumerator FireAway( Transform target )

	{

		isFiring = true;



		// With Amount 5 and Frequency 0.5, a volley lasts about 2.5 s because a wait also follows
		// the last bomb; plus the reload, volleys start about 7.5 s apart. An Amount of 0 or less
		// spawns nothing and goes straight to the reload.
		int remaining = Amount;



		// Spawns Amount bombs, one every Frequency seconds.
		while( remaining > 0 )

		{

			remaining -= 1;



			GameObject projectile = Instantiate( Bomb, transform.position, Quaternion.identity );



			IDirectionMover dirMover = projectile.GetComponent<IDirectionMover>();

			if(dirMover != null)

			{

				// Only bombs with an IDirectionMover are launched, along the dropper's facing at
				// ten times unit length.
				dirMover.Direction = transform.forward * 10;

			}



			yield return new WaitForSeconds( Frequency );

		}



		// Reload sets reloading before its first yield, so no frame passes in which both flags are
		// false.
		isFiring = false;



		// Start up a reload.

		StartCoroutine( Reload() );

		yield break;

	}



	protected IEnumerator Reload()

	{

		reloading = true;



		yield return new WaitForSeconds( ReloadTime );



		reloading = false;

	}



}
