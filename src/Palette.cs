/*
 * Maps a fixed set of color names to Unity Color values through a static switch. Names match
 * exactly and case-sensitively, and every custom color has channels in 0..1 with full alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class Palette
{
	
	
	public Palette()
	{
	}
	
	public static Color GetColorByName(string colorName)
	{
		Color result;
		// Starts as new Color(), with all channels zero, so an unknown name is logged in the
		// default case and returns transparent black.
		result = new Color();
		switch (colorName)
		{
			case "Black":
				result = Color.black;
				break;

			case "White":	
				result = Color.white;
				break;

			case "Clear":	
				result = Color.clear;
				break;

			case "Orange":
				result = new Color(0.99215686f, 0.32156864f, 0.08235294f, 1f);
				break;
				
			case "Green":
				result = new Color(0f, 0.77254903f, 0.33333334f, 1f);
				break;

			case "Blue":
				result = new Color(0.19607843f, 0.47058824f, 1f, 1f);
				break;

			case "Turquoise":
				result = new Color(0f, 0.7058824f, 0.6666667f, 1f);
				break;
				
			case "Yellow":
				result = new Color(1f, 0.8235294f, 0.32941177f, 1f);
				break;
				
			case "Red":
				result = new Color(0.7372549f, 0.10980392f, 0.10980392f, 1f);
				break;
				
			case "Pink":
				result = new Color(1f, 0.33333334f, 0.8352941f, 1f);
				break;
				
			case "Purple":
				result = new Color(0.69411767f, 0.13725491f, 0.6745098f, 1f);
				break;

			default:
				Debug.Log("Pallette could not find color by name: " + colorName);
				break;
		}
		return result;
	}
}
