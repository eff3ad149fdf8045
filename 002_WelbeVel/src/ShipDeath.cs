/*
 * Sinks a ship once its death is triggered. SinkShip makes one random plan: a side to roll toward
 * and, in two of three cases, a forward or backward pitch. After that, Update rolls and lowers the
 * hull every frame and calls Complete once the ship has dropped far enough. SinkSides and
 * CheckShipDepth do nothing until Start has found the root Ship component, one frame after
 * spawning.
 */
using UnityEngine;
using System.Collections;

public class ShipDeath : Death
{
    public float SinkSpeed = 1.0f;
    [HideInInspector]
    public bool isSubmerged = false;

    private float rotationSpeed = 5.0f;
    private float currentForwardBank = 10.0f;
    private float desiredSideBank = -170.0f;
    private float currentSideBank;
    private bool rotate = true;
    private Transform Ship;
    private bool startSink;
    private float sinkWhenReachedRotation;
    private float shipYside;
    private float shipYfrontandBack;
    private int SinkOnSide;
    private int SinkForwardsOrBackwards;
    private float sinkSide;
    private float startY;
    private bool complete = false;
    private Ship shipRoot;
    private float shipSize;

    /// <summary>
    /// Waits one frame before looking up Ship on the root; until then the per-frame sinking steps
    /// return early.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        if (shipRoot == null)
        {
            shipRoot = transform.root.GetComponent<Ship>();
        }
    }

    void Update()
    {
        if (startSink == true)
        {
            SinkSides();
            CheckShipDepth();
        }
    }

    protected override void DoDeath()
    {
        StartSinking();
    }

    /// <summary>
    /// Sets up sinking only once, so later calls while startSink is true keep the first random
    /// plan, though complete is still reset.
    /// </summary>
    public void StartSinking()
    {
        complete = false;
        if (startSink == false)
        {
            Ship = transform;
            SinkShip();
        }
    }

    void SinkShip()
    {
        // Unity's integer Random.Range excludes the upper bound, so the side is 1 (left) or 2
        // (right) and the pitch is 0 (none), 1 or 2.
        SinkOnSide = Random.Range(1, 3);
        SinkForwardsOrBackwards = Random.Range(0, 3);

        switch (SinkOnSide)
        {
            //Left
            case 1:
                desiredSideBank = -180.0f;

                if (SinkForwardsOrBackwards != 0)
                {
                    // The threshold roll is a whole number of degrees: 80 to 109 with pitch, or
                    // 100 to 129 without. rotationSpeed is the roll rate in degrees per second.
                    sinkWhenReachedRotation = Random.Range(80, 110);
                    rotationSpeed = Random.Range(5, 11);

                    if (SinkForwardsOrBackwards == 1)
                    {
                        sinkSide = -0.2f;
                    }
                    else
                    {
                        sinkSide = 0.2f;
                    }
                }
                else
                {
                    sinkWhenReachedRotation = Random.Range(100, 130);
                    rotationSpeed = Random.Range(5, 8);
                }

                startSink = true;

                break;

            //Right
            case 2:
                desiredSideBank = 180.0f;

                if (SinkForwardsOrBackwards != 0)
                {
                    sinkWhenReachedRotation = Random.Range(80, 110);
                    rotationSpeed = Random.Range(5, 11);

                    if (SinkForwardsOrBackwards == 1)
                    {
                        sinkSide = -0.2f;
                    }
                    else
                    {
                        sinkSide = 0.2f;
                    }
                }
                else
                {
                    sinkWhenReachedRotation = Random.Range(100, 130);
                    rotationSpeed = Random.Range(5, 8);
                }

                startSink = true;

                break;
        }

        //save start y position
        startY = Ship.position.y;
    }

    void SinkSides()
    {
        if (Ship == null || shipRoot == null)
            return;

        float pitchStep = 0.0f;
        float currentBank = Ship.localEulerAngles.z;
        // The Euler z angle comes back in 0..360, so 260 becomes -100 and can be compared with the
        // negative left threshold.
        currentBank = (currentBank > 180.0f) ? currentBank - 360.0f : currentBank;

        if (rotate == true)
        {
            //Left
            if (SinkOnSide == 1)
            {
                if (desiredSideBank != currentSideBank)
                {
                    currentSideBank = Mathf.MoveTowards(currentSideBank, desiredSideBank, Time.deltaTime * rotationSpeed);
                }
            }

            //Right
            if (SinkOnSide == 2)
            {
                if (desiredSideBank != currentSideBank)
                {
                    currentSideBank = Mathf.MoveTowards(currentSideBank, desiredSideBank, Time.deltaTime * rotationSpeed);
                }
            }
        }

        //Sink forwards or backwards
        if (rotate == true)
        {
            if (SinkForwardsOrBackwards != 0)
            {
                // With sinkSide -0.2 and rotationSpeed 8, pitchStep is -0.16 per second of frame
                // time; times currentForwardBank 10, the x angle rises about 1.6 degrees per
                // second.
                pitchStep = sinkSide * rotationSpeed / 10 * Time.deltaTime;
                shipYfrontandBack = Time.deltaTime * SinkSpeed / 5;
            }
        }

        //Left
        if (SinkOnSide == 1 && currentBank < -sinkWhenReachedRotation && currentBank < 0)
        {
            // Past the threshold, rolling and pitching stop and currentSideBank freezes, so this
            // branch keeps matching on later frames. The drop becomes SinkSpeed * ShipSize / 20
            // per second, for example 1 * 40 / 20 = 2 units per second.
            rotate = false;
            shipYside = Time.deltaTime * SinkSpeed * (shipRoot.ShipSize / 20);

            if (SinkForwardsOrBackwards == 1)
            {
                sinkSide = -0.3f;
            }
            else if (SinkForwardsOrBackwards == 2)
            {
                sinkSide = 0.3f;
            }
        }
        //Right
        else if (SinkOnSide == 2 && currentBank > sinkWhenReachedRotation)
        {
            rotate = false;
            shipYside = Time.deltaTime * SinkSpeed * (shipRoot.ShipSize / 20);

            if (SinkForwardsOrBackwards == 1)
            {
                sinkSide = -0.3f;
            }
            else if (SinkForwardsOrBackwards == 2)
            {
                sinkSide = 0.3f;
            }
        }
        else
        {
            // Before the threshold the hull settles slowly; SinkSpeed 1 gives 0.05 units per
            // second.
            shipYside = Time.deltaTime * SinkSpeed / 20;
        }

        Ship.position = new Vector3(Ship.position.x, Ship.position.y - shipYside - shipYfrontandBack, Ship.position.z);
        Ship.localEulerAngles = new Vector3(transform.localEulerAngles.x - pitchStep * currentForwardBank, transform.localEulerAngles.y, currentSideBank);
    }

    void CheckShipDepth()
    {
        if (Ship == null || shipRoot == null)
        {
            return;
        }

        shipSize = shipRoot.ShipSize;

        // A zero ShipSize falls back to 100, so the ship must then drop 120 units.
        if (shipSize == 0) shipSize = 100;

        // The completion depth is startY, saved at the end of SinkShip, minus 1.2 times the ship
        // size; size 50 means 60 units down. isSubmerged makes Complete run once.
        if (isSubmerged == false && Ship.position.y < (startY + ((-shipSize) + (-shipSize / 5))))
        {
            isSubmerged = true;
            Complete();
        }
    }
}
