using UnityEngine;

/// <summary>
/// A shadow on the floor under a fighter: follows the target's x at a fixed y and goes when the
/// target is gone.
/// </summary>
public class StickmanShadow : MonoBehaviour
{
    Transform target;
    float y;
    bool inited;

    public void Init(Transform target, float y)
    {
        this.target = target;
        this.y = y;
        inited = true;
        Follow();
    }

    void Update()
    {
        if (!inited)
        {
            return;
        }
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        Follow();
    }

    void Follow()
    {
        transform.position = new Vector3(target.position.x, y, transform.position.z);
    }
}
