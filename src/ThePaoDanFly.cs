/*
 * Steers a projectile toward target each frame along a curved path. When it hits a
 * DefenseCover-tagged collider, it spawns explo for one second and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThePaoDanFly : MonoBehaviour
{
    public GameObject target;
    public GameObject explo;
    public float speed = 6.0f;
    bool move = true;
    float distanceToTarget;
    float clamp1, clamp2, clamp3;
    float rotationY;

    void Start()
    {
        // The starting distance is the reference for how far the path bends later on.
        distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
        clamp1 = 35;
        clamp2 = -32;
        clamp3 = 32;
        // A sideways yaw offset, chosen once per shot between -30 and 30 degrees and kept for the
        // whole flight.
        rotationY = Random.Range(-30.0f, 30.0f);
        StartCoroutine(StartShoot());
    }

    IEnumerator StartShoot()
    {
        while (move)
        {
            Vector3 targetPosition = target.transform.position;
            transform.LookAt(targetPosition);
            // The pitch offset shrinks with the share of the starting distance still left, capped
            // at 1. At the start clamp is 35, which is clamped to a pitch of -32. Halfway it is
            // 17.5. Near the target it nears 0, so the path straightens.
            float clamp = Mathf.Min(1, Vector3.Distance(transform.position, targetPosition) / distanceToTarget) * clamp1;
            transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-clamp, clamp2, clamp3), rotationY, 0);
            float distance = Vector3.Distance(transform.position, target.transform.position);
            // The step is capped at the remaining distance, so a frame never moves past the
            // target's position.
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));

            yield return null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DefenseCover"))
        {
            // The explosion copy is destroyed after one second, while the projectile is removed at
            // once.
            Destroy(Instantiate(explo, transform.position, transform.rotation),1f);
            Destroy(this.gameObject);
        }
    }
}
