/*
 * Scrolls the main texture sideways: each frame its x offset is game time times scrollSpeed, with
 * y fixed at 1.
 */
using System;
using UnityEngine;

[Serializable]
public class ScrollTexture : MonoBehaviour
{
    public float scrollSpeed;

    public ScrollTexture()
    {
        this.scrollSpeed = 0.5f;
    }

    public void Update()
    {
        this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(Time.time * this.scrollSpeed, 1f));
    }

    public void Main()
    {
    }
}
