/*
 * Keeps its object alive across level loads, which clear other objects.
 */
using UnityEngine;

public class MenuIntroMusic : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
