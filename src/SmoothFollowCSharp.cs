/*
 * Keeps the camera behind and above the object tagged "Player". Each LateUpdate it eases its yaw
 * and height toward the target's, places itself distance units behind along the eased yaw and
 * looks at the target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollowCSharp : MonoBehaviour
{
    public Transform target;
    public GameObject tempObj;
    public float distance = 6f;
    public float height = 1.5f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    void Start()
    {
        tempObj = GameObject.FindGameObjectWithTag("Player");
    }
    void LateUpdate()
    {
        // The target is re-read from tempObj every frame. While no "Player" object exists, it is
        // looked for again and the camera stays put.
        if (!tempObj)
            tempObj = GameObject.FindGameObjectWithTag("Player");
        target = tempObj ? tempObj.transform : null;
        if (!target)
            return;
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damping times deltaTime is the fraction lerped per frame; rotationDamping 3 at 60 fps
        // covers 5% of the remaining angle each frame. LerpAngle takes the short way round 360
        // degrees.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Only yaw and height are eased. The position is rebuilt from the target every frame, so
        // the camera trails horizontally only as far as the angle lags.
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;

        // The eased height then replaces the height of the rebuilt position.
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        transform.LookAt(target);
    }
}
