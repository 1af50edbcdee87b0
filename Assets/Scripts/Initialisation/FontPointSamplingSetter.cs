/*
 * Switches each listed font's texture to point filtering at start, so glyphs sample without
 * blending.
 */
using UnityEngine;

public class FontPointSamplingSetter : MonoBehaviour 
{
    public Font[] fonts;

	// Use this for initialization
	void Start () 
    {
	    foreach(Font font in fonts)
        {
            font.material.mainTexture.filterMode = FilterMode.Point;
        }
	}
}
