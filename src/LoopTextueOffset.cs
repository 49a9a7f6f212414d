/*
 * Each frame, shifts the material's texture offset by speed per second, wrapping x from 1 to -1 or
 * from -1 to 1.
 */
using UnityEngine;

public class LoopTextueOffset : MonoBehaviour
{
	public Vector2 speed;
	float uv_speed;
	void Start ()
	{
	}
	
	void Update ()
	{
		renderer.material.mainTextureOffset += new Vector2(Time.deltaTime*speed.x, Time.deltaTime*speed.y);
		if (renderer.material.mainTextureOffset.x >= 1f) {
			renderer.material.mainTextureOffset = new Vector2(-1f, renderer.material.mainTextureOffset.y);
		}
		else if (renderer.material.mainTextureOffset.x <= -1f) {
			renderer.material.mainTextureOffset = new Vector2(1f, renderer.material.mainTextureOffset.y);
		}
	}
}
