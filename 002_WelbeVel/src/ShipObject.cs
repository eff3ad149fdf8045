/*
 * Holds two ShipDataObject references, one for this ship's data and one for enemy data.
 */
using UnityEngine;

public class ShipObject : MonoBehaviour
{
    public ShipDataObject ShipData;

    public ShipDataObject EnemyData;

}
