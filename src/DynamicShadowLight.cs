/*
 * Component with an empty Start that adds no behaviour.
 */
using UnityEngine;

public class DynamicShadowLight : MonoBehaviour
{
    void Start()
    {

    }
}
