/*
 * Walks a waiting passenger toward the object tagged targetTagName once the shared isBusArrive
 * flag is set, and hides the passenger when it reaches that object.
 */
using UnityEngine;

public class PassengerEnterAI : MonoBehaviour
{
    public float speed;
    public string targetTagName;
    /// <summary>
    /// Because this flag is static, a single true value starts every PassengerEnterAI at once; each
    /// Start resets it to false.
    /// </summary>
    public static bool isBusArrive;

    private Animator m_animatorObj;

    Transform target;
    static PassengerEnterAI instance;

    void Start()
    {
        instance = this;
        speed = 2f;
        target = GameObject.FindGameObjectWithTag(targetTagName).transform;
        isBusArrive = false;
        m_animatorObj = transform.GetChild(0).GetComponent<Animator>();
    }
    private void Update()
    {
        if(isBusArrive)
        {
            m_animatorObj.SetBool("IsParked", true);
            Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
            // Each frame the passenger turns part of the way toward the target and moves forward
            // along its own facing.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 6);
            transform.Translate(0, 0, Time.deltaTime * speed);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == targetTagName)
        {
            gameObject.SetActive(false);
        }
    }
}
