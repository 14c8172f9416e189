/*
 * Walks a passenger toward the object tagged "Hardle" as soon as it starts, and destroys the
 * passenger six seconds later.
 */
using UnityEngine;

public class PassengerExitAI : MonoBehaviour
{
    public float speed;
    public string targetTagName;

    Transform target;

    private Animator m_animatorObj;

    private void Awake()
    {
        speed = 1;
        // Awake sets these values, so inspector values are replaced before Start looks up the
        // target; Start then raises speed to 2.
        targetTagName = "Hardle";
    }

    void Start()
    {
        m_animatorObj = transform.GetChild(0).GetComponent<Animator>();
        speed = 2.0f;
        target = GameObject.FindGameObjectWithTag(targetTagName).transform;
        m_animatorObj.SetBool("IsParked", true);
    }

    void Update()
    {
        Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 6);
        transform.Translate(0, 0, Time.deltaTime * speed);
        Destroy(gameObject, 6);
    }
}
