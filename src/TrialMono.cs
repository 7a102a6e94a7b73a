/*
 * Destroys its own GameObject two seconds after Awake, so any object carrying this component is
 * temporary.
 */
using UnityEngine;

public class TrialMono : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject, 2f);
    }
}
