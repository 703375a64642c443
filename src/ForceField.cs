/*
 * Shows a ripple on the field when a fired laser enters its trigger. The ripple is centred where
 * the laser's bounds come closest to the field's centre and is removed after two seconds.
 */
using UnityEngine;

public class ForceField : MonoBehaviour
{
    public Renderer forceFieldRenderer;
    public GameObject ripplesVFX;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // A zero initialPosition means the laser's Start has not run yet, so that laser is
        // skipped.
        if (other.CompareTag("Laser") && other.GetComponent<Laser>().initialPosition != Vector3.zero)
        {

            Vector3 closestPoint = other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position);

            GameObject ripples = Instantiate(ripplesVFX, transform);
            ripples.GetComponent<Renderer>().material.SetVector("_SphereCenter", closestPoint);

            Destroy(ripples, 2);
        }
    }
}
