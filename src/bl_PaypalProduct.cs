/*
 * Declares a component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class bl_PaypalProduct : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }
}
