using UnityEngine;
using System;
using I2.Loc;
using WelbeVel;
using WelbeVel.Hub;
using Random = UnityEngine.Random;

/// <summary>
/// Holds no state or behavior in this form.
/// </summary>
public class GemMineBuilding
{
    public GemMineBuilding()
    {
    }
}
