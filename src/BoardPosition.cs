/*
 * Tags a scene object with a board name set in the Inspector.
 */
using UnityEngine;

public class BoardPosition : MonoBehaviour
{
    public string boardName;
}
