using UnityEngine;

/// <summary>
/// Has no behaviour yet; empty Unity callbacks.
/// </summary>
public class ShowDescriptionOnHold : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
