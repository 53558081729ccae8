// Stand-in for the 2D character controller plug-in: moves its object by a delta, stopped by the
// solid boxes on its platform layers, and hands on its object's trigger contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31;

public class CharacterController2D : MonoBehaviour
{
    public event Action<RaycastHit2D> onControllerCollidedEvent;
    public event Action<Collider2D> onTriggerEnterEvent;
    public event Action<Collider2D> onTriggerExitEvent;

    public LayerMask platformMask = -1;
    public bool ignoreOneWayPlatformsThisFrame;
    public bool isGrounded { get; private set; }
    public Vector3 velocity { get; private set; }

    public void move(Vector3 deltaMovement)
    {
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        var solids = FindObjectsOfType<BoxCollider2D>()
            .Where(s => !s.isTrigger && s.gameObject != gameObject && (platformMask & 1 << s.gameObject.layer) != 0).ToList();
        var touched = new List<BoxCollider2D>();
        Vector3 start = transform.position;
        transform.position += new Vector3(Sweep(box, solids, deltaMovement.x, true, touched), 0);
        float dy = Sweep(box, solids, deltaMovement.y, false, touched);
        transform.position += new Vector3(0, dy);
        isGrounded = deltaMovement.y < 0 && dy > deltaMovement.y;
        velocity = (transform.position - start) * (1 / Time.deltaTime);
        foreach (var solid in touched) onControllerCollidedEvent?.Invoke(new RaycastHit2D { collider = solid });
    }

    /// <summary>Stops a move along one axis at the nearest solid ahead, but not one it is inside.</summary>
    private float Sweep(BoxCollider2D box, List<BoxCollider2D> solids, float delta, bool horizontal, List<BoxCollider2D> touched)
    {
        foreach (var solid in solids)
        {
            float along = horizontal ? box.center.x : box.center.y, solidAlong = horizontal ? solid.center.x : solid.center.y;
            float across = horizontal ? box.center.y : box.center.x, solidAcross = horizontal ? solid.center.y : solid.center.x;
            float gap = Math.Abs(solidAlong - along) - (horizontal ? box.size.x + solid.size.x : box.size.y + solid.size.y) / 2;
            bool facing = BoxCollider2D.Overlap(across, solidAcross, (horizontal ? box.size.y + solid.size.y : box.size.x + solid.size.x) / 2);
            if (facing && gap > -1e-3f && delta != 0 && Math.Sign(solidAlong - along) == Math.Sign(delta) && Math.Abs(delta) >= gap)
            {
                delta = Math.Sign(delta) * Math.Max(gap, 0);
                touched.Add(solid);
            }
        }
        return delta;
    }

    private void OnTriggerEnter2D(Collider2D col) => onTriggerEnterEvent?.Invoke(col);
    private void OnTriggerExit2D(Collider2D col) => onTriggerExitEvent?.Invoke(col);
}
