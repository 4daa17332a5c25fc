/*
 * Walks the object toward a target at a set speed and calls back when it arrives. Go stores the
 * target, speed and callback, turns the player, plays Walk and enables the component. Update then
 * steps each frame until the object is within 0.001 units, plays Stand and disables itself.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    public delegate void MoveFinished();

    private Vector3 target;
    private float speed;
    private FacingDirections facingDir;
    private MoveFinished runWhenFinished;

    void Awake()
    {
        // Starts disabled, so Update does not move the object toward the default zero target
        // before Go is called.
        enabled = false;
    }

    public void Go(Vector2 _target, float _speed, MoveFinished _callback)
    {
        target = _target;
        speed = _speed;
        runWhenFinished = _callback;
        facingDir = Helpers.GetFacingDirection(transform.position, _target);
        Helpers.player.ChangeFacingDir(facingDir);
        Helpers.PlayAnim(gameObject, "Walk", facingDir);
        enabled = true;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target) < 0.001f)
        {
            Helpers.PlayAnim(gameObject, "Stand", facingDir);
            // Disabled before the callback, so the callback can start a new walk.
            enabled = false;
            if (runWhenFinished != null)
                runWhenFinished();
        }
    }
}
