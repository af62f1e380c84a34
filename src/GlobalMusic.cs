/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class GlobalMusic : MonoBehaviour
{

	void Start()
	{
	}

	void Update()
	{

	}
	
}
