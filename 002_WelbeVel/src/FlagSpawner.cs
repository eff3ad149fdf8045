using UnityEngine;

/// <summary>
/// Spawns the flag prefab on this mast and sets its pole material and default texture.
/// </summary>
public class FlagSpawner : MonoBehaviour 
{
    public GameObject FlagPrefab;
    public Texture2D DefaultFlag;

    public Cloth flag
    {
        get;
        protected set;
    }

    // Used for ragdolls to turn off the cloth being rotated in the water and being annoying
    public void DisableFlagPhysics()
    {
        Rigidbody[] flags = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in flags)
        {
            rig.isKinematic = true;
        }
    }

    public void SpawnFlag()
    {
        // Parenting keeps the flag moving with the mast; position and rotation are then matched
        // exactly.
        GameObject flag = Instantiate(FlagPrefab, transform);
        if (flag != null)
        {
            flag.transform.position = transform.position;
            flag.transform.rotation = transform.rotation;
            this.flag = GetComponentInChildren<Cloth>();

            // Set the material to the same as the mast to make it look prettier
            MeshRenderer mastMesh = transform.parent.GetComponentInChildren<MeshRenderer>();
            if (mastMesh != null)
            {
                SkinnedMeshRenderer[] flagMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer meshRend in flagMeshes)
                {
                    if (meshRend.name == "Flag_Pole")
                    {
                        meshRend.material = mastMesh.material;
                    }
                }
            }

            // Pick a default flag
            Flag fl = flag.GetComponentInChildren<Flag>();
            if (fl != null)
            {
                fl.Default = DefaultFlag;
            }
        }
    }
}
