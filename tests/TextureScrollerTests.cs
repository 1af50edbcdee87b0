using UnityEngine;
using Xunit;

public class TextureScrollerTests
{
    [Fact]
    public void TheMaterialOffsetMovesWithTimeAtTheScrollSpeed()
    {
        Engine.Reset();
        var water = new GameObject("Water");
        var renderer = water.AddComponent<MeshRenderer>();
        water.AddComponent<ScrollTexture>().scrollSpeed = 0.25f;

        Engine.Seconds(2f);

        Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
        Assert.Equal(0.5f, offset.x, 3);
        Assert.Equal(1f, offset.y);
    }
}
