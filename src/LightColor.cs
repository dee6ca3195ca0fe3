/*
 * Cycles a color by moving one channel at a time between minValue and maxValue by speed each
 * frame. Each new color is written to the _LightColor property of the renderers' shared materials,
 * so every object using those materials changes too.
 */
using UnityEngine;


public class LightColor : MonoBehaviour
{
	[Header("Attributes")]
	public Color32 initColor;
	[Range(0, 2f)] public float speed;
	[Range(0, 255f)] public float minValue;
	[Range(0, 255f)] public float maxValue;

	[Header("References")]
	public MeshRenderer[] renderers;

	
	int state;
	Color32 finalColor;
	float red, green, blue;
	Material[] materials;


	void Awake()
	{
		//Values
		red = initColor.r;
		green = initColor.g;
		blue = initColor.b;

		//Init Color
		finalColor = new Color32((byte)red, (byte)green, (byte)blue, 255);
		materials = new Material[renderers.Length];
		for(int i = 0; i < materials.Length; i++)
		{
			materials[i] = renderers[i].sharedMaterial;
			materials[i].SetColor("_LightColor", finalColor);
		}
	}

	void Update()
	{
		//Steps
		switch(state)
		{
			// Six steps in a loop: blue up, red down, green up, blue down, red up, green down;
			// e.g. speed 1 from 50 to 200 takes 150 frames per step.
			case (0):
			blue += speed;
			if(blue >= maxValue)
			{
				blue = maxValue;
				state++;
			}
			break;

			case (1):
			red -= speed;
			if(red <= minValue)
			{
				red = minValue;
				state++;
			}
			break;

			case (2):
			green += speed;
			if(green >= maxValue)
			{
				green = maxValue;
				state++;
			}
			break;

			case (3):
			blue -= speed;
			if(blue <= minValue)
			{
				blue = minValue;
				state++;
			}
			break;

			case (4):
			red += speed;
			if(red >= maxValue)
			{
				red = maxValue;
				state++;
			}
			break;

			case (5):
			green -= speed;
			if(green <= minValue)
			{
				green = minValue;
				state = 0;
			}
			break;
		}

		//Set Color
		finalColor = new Color32((byte)red, (byte)green, (byte)blue, 255);
		for(int i = 0; i < materials.Length; i++)
		{
			materials[i].SetColor("_LightColor", finalColor);
		}
	}
}
