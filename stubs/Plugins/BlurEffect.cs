// Stands in for the camera blur image effect. Nothing is rendered: the component's enabled state is
// the blur being on or off, and each change is logged.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
	void OnEnable()
	{
		Debug.Log("BlurEffect: on");
	}

	void OnDisable()
	{
		Debug.Log("BlurEffect: off");
	}
}
