/*
 * Shows the parent CharacterShip's flag on this cloth and updates it whenever the ship's stats
 * change. It falls back to Default when there is no ship or stats, when the id is "Default", or
 * when the database has no flag for the id.
 */
using UnityEngine;

public class Flag : MonoBehaviour 
{
    public Texture Default;

    protected CharacterShip _characterShip;
    protected SkinnedMeshRenderer rend;
    protected Material mat;

    protected void Awake()
    {
        // gets and instantiates a new material from flag
        rend = GetComponent<SkinnedMeshRenderer>();
        mat = rend.material;
    }

    protected void OnEnable()
    {
        if (_characterShip == null)
        {
            _characterShip = GetComponentInParent<CharacterShip>();
        }

        if (_characterShip != null)
        {
            _characterShip.OnShipStatsChanged += SetFlag;
        }

        // Applying the flag on every enable makes it correct before any stats change arrives.
        SetFlag();
    }

    protected void OnDisable()
    {
        if (_characterShip != null)
        {
            _characterShip.OnShipStatsChanged -= SetFlag;
        }
    }

    public void SetFlag()
    {
        if (_characterShip != null && _characterShip.ShipStats != null)
        {
            SetFlag(_characterShip.ShipStats.FlagId);
        }
        else
        {
            mat.mainTexture = Default;
        }
    }

    public void SetFlag(string id)
    {
        if (id == "Default")
        {
            mat.mainTexture = Default;
        }
        else
        {
            Database.Flag flag = WelbeVel.Singleton<Database>.Instance.GetFlag(id);
            // An unknown id shows Default rather than leaving the texture blank.
            mat.mainTexture = flag == null ? Default : flag.Texture;
        }
    }

}
