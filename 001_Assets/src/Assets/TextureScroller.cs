using System;
using UnityEngine;

[Serializable]
public partial class ScrollTexture : MonoBehaviour
{
    public float scrollSpeed;

    public ScrollTexture()
    {
        this.scrollSpeed = 0.5f;
    }

    public new void Update()
    {
        float num = Time.time * this.scrollSpeed;
        this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(num, 1f));
    }

    public void Main()
    {
    }
}
