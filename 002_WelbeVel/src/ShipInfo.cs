/*
 * Holds a ship model's renderers and track settings; on Start, reports the largest half-extent of
 * MeshRenderer's world bounds to the Ship on the root, when there is one, so extents of (2, 1, 5)
 * give 5.
 */
using UnityEngine;

public class ShipInfo : MonoBehaviour
{
    [System.Serializable]
    public class TrackEffectsData
    {
        public float TrackWidth;
        public float TrackOffsetX;
        public float TrackOffsetZ;
    }

    public MeshRenderer MeshRenderer;
    public TrackEffectsData TrackEffects;

    /// <summary>
    /// Track renderers, scrolled and rotated at the speeds below.
    /// </summary>
    public MeshRenderer[] Tracks;

    public float TrackScrollSpeed = 5f;
    public float TrackRotationSpeed = 350f;
    
    void Start()
    {
        var ship = transform.root.GetComponent<Ship>();

        if (ship != null)
            ship.SetShipSize(Mathf.Max(new float[] {MeshRenderer.bounds.extents.x, MeshRenderer.bounds.extents.y, MeshRenderer.bounds.extents.z}));
    }
}
