/*
 * Marker component carrying a single fakeItem flag for other code to read.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public bool fakeItem;
}
