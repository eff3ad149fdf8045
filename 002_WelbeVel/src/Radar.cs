/*
 * Minimap base class that keeps a list of blips, each pairing a world transform with a UI image
 * cloned from a prefab. After Initialize sizes the radius from thisRadar's width, FixedUpdate
 * rotates the radar by GetPlayerRotation. It places each blip at the target's XZ offset from
 * player, divided by Zoom and capped at two thirds of Radius. Blips whose target has been
 * destroyed are dropped during the update. Subclasses supply the player transform and can override
 * the rotation.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Radar : MonoBehaviour {

    [System.Serializable]
    public class Blip
    {
        public Transform target;
        public Image image;
    }

    //Initialisation stuff
    public RectTransform thisRadar;
    public Image EnemyPrefab;
    public Image AllyPrefab;
    public Image DestinationPrefab;
    public RectTransform Map;
    public AnimationCurve radarDistance;

    //Internal Vars
    protected Transform player;

    protected List<Blip> Blips = new List<Blip>();

    private float Radius = 100f;
    private bool initialized;

    //Public functions
    public float Zoom = 1f;

    protected virtual void Initialize()
    {
        SetRadar();
        initialized = true;
    }

    public void SetRadar()
    {
        // For example, a radar 300 wide gives a Radius of 200, so blips are capped at 133.3 from
        // the center.
        Radius = thisRadar.sizeDelta.x / 1.5f;
    }

    public void ResetRadar()
    {
        foreach (Blip blip in Blips)
        {
            Destroy(blip.image.gameObject);
        }
        Blips.Clear();
    }

    protected void SetEntitiy(Transform enemy, Image blipPrefab)
    {
        Blip b = new Blip();
        b.target = enemy;
        // The clone is parented next to the prefab, so the prefab should sit inside the radar. It
        // is activated here, which lets the prefab itself stay inactive.
        b.image = Instantiate(blipPrefab, blipPrefab.transform.parent);
        b.image.gameObject.SetActive(true);

        ResetBlip(b);

        Blips.Add(b);
    }

    protected void RemoveEntity(Transform enemy)
    {
        // Only the first blip for this transform is removed.
        Blip b = Blips.Find(x => x.target == enemy);

        if (b != null)
        {
            Blips.Remove(b);
            Destroy(b.image.gameObject);
        }
    }

    private void RemoveEntity(Blip blip)
    {
        Blips.Remove(blip);
        Destroy(blip.image.gameObject);
    }

    public void ResetBlip(Blip blip)
    {
        blip.image.color = Color.white;
    }

    //Minimap update.
    private void FixedUpdate()
    {
        if (!initialized)
            return;
        UpdateRadar();
    }

    //Player Rotation Getter.
    //Interactive rotation for the radar. Player Transform for in game, yaw value for map.
    public void UpdateRadar()
    {
        thisRadar.transform.localEulerAngles = new Vector3(0, 0, GetPlayerRotation());

        for (int i = 0; i < Blips.Count; i++)
        {
            Blip blip = Blips[i];

            // Destroyed targets compare equal to null in Unity, so their blips are removed here.
            if (blip.target == null)
            {
                RemoveEntity(blip);
                continue;
            }

            // Turns the blip icon by the negated world yaw of its target, giving the icon its own
            // heading.
            blip.image.transform.localEulerAngles = new Vector3(0f, 0f, -blip.target.eulerAngles.y);

            //Calculate enemy location
            Vector2 playerPos = new Vector2(player.position.x, player.position.z);
            Vector2 targetPos = new Vector2(blip.target.position.x, blip.target.position.z);
            Vector3 dirVector = targetPos - playerPos;

            float value = (dirVector.magnitude  / Zoom); //Calculate distance between enemy and radar
            dirVector.Normalize();
            // Caps the distance at two thirds of Radius; with Radius 200 and Zoom 1, a target 50
            // away is drawn at 50 and one 300 away at 133.3.
            dirVector *= value > Radius / 3 * 2 ? Radius / 3 * 2 : value;

            blip.image.transform.localPosition = dirVector;
        }
    }

    protected virtual float GetPlayerRotation()
    {
        // By default, uses the player's local yaw.
        return player.localEulerAngles.y;
    }
}
