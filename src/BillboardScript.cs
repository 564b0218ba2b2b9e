using UnityEngine;

public class BillboardScript : MonoBehaviour
{

    Transform player;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a ForkliftController in the scene at start, or Update throws.
        player = FindObjectOfType<ForkliftController>().transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 lookAt = player.position - transform.position;
        // Yaw that turns this object's face toward the player on the horizontal plane only,
        // ignoring height difference.
        float angle = -Mathf.Atan2(lookAt.z, lookAt.x) * Mathf.Rad2Deg - 90;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.up);
    }
}
