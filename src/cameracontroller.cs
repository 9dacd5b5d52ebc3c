using UnityEngine;

public class cameracontroller : MonoBehaviour
{
    public Transform target;

    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once at start, so only the z distance to the target is kept; x and y stay
        // wherever the camera sits.
        offset = transform.position - target.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
       // Only z follows the target; the camera never moves sideways or vertically with lane
       // changes or jumps.
       Vector3 pos = new Vector3(transform.position.x, transform.position.y, offset.z + target.position.z);
        transform.position = Vector3.Lerp(transform.position, pos, 10f * Time.deltaTime);
    }
}
