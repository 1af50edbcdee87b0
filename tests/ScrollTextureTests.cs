/*
 * Checks that ScrollTexture moves each renderer's main texture offset over time at that renderer's
 * own speed, even when both renderers start from one shared material.
 */
using UnityEngine;
using Xunit;

public class ScrollTextureTests
{
    [Fact]
    public void EachRendererOffsetMovesWithTimeAtItsOwnScrollSpeedOnASharedMaterial()
    {
        Engine.Reset();
        var shared = new Material();
        System.Func<string, float, Renderer> scroller = (name, speed) =>
        {
            var go = new GameObject(name);
            var renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = shared;
            go.AddComponent<ScrollTexture>().scrollSpeed = speed;
            return renderer;
        };
        // Both renderers share one Material. Each then reads its own renderer.material, so the two
        // offsets can differ.
        Renderer water = scroller("Water", 0.1f), clouds = scroller("Clouds", 0.3f);

        // After 3.75 s, x is 0.1 × 3.75 = 0.375 for water and 0.3 × 3.75 = 1.125 for clouds,
        // compared to three decimal places. y is expected to be exactly 1.
        Engine.Seconds(3.75f);

        Vector2 offset = water.material.GetTextureOffset("_MainTex");
        Assert.Equal(0.375f, offset.x, 3);
        Assert.Equal(1f, offset.y);
        Assert.Equal(1.125f, clouds.material.GetTextureOffset("_MainTex").x, 3);
    }
}
