/*
 * Tests a scroll list that gains a number line on each Return and jumps to the top, and a nucleus
 * that adds two protons on each growth request and can scatter them again.
 */
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void EachReturnAddsANumberLineAndShowsTheTop()
    {
        GuessScene scene = GuessScene.Build();
        Host.Frames(1);
        Assert.Equal(1, scene.content.childCount);
        Assert.Equal(1, scene.screen.verticalNormalizedPosition);
        for (int i = 0; i < 3; i++)
        {
            // Moving the scroll to 0.3 before each Return shows that the key resets it to 1.
            scene.screen.verticalNormalizedPosition = 0.3f;
            Host.Press(KeyCode.Return);
        }
        Assert.Equal(4, scene.content.childCount);
        Assert.Equal(1, scene.screen.verticalNormalizedPosition);
        // InRange is inclusive, so each line must read an integer from 0 to 10.
        Assert.All(Enumerable.Range(0, 4), i =>
            Assert.InRange(int.Parse(scene.content.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text), 0, 10));
    }

    [Fact]
    public void NucleusGrowsByTwoAndScattersWithinItsRadius()
    {
        NucleusScene scene = NucleusScene.Build();
        Transform holder = scene.nucleus.protonHolder;
        for (int i = 0; i < 3; i++)
        {
            scene.nucleus.increaseSize = true;
            Host.Frames(1);
        }
        // Three requests of two protons each give 6 children.
        Assert.Equal(6, holder.childCount);
        // The expected radius is -0.0036 + 0.6 + 1.4 = 1.9964, to four decimals.
        Assert.Equal(-0.0036f + 0.6f + 1.4f, scene.nucleus.nucleusRadius, 4);
        Vector3 before = holder.GetChild(0).localPosition;
        scene.nucleus.recalculate = true;
        Host.Frames(1);
        Assert.NotEqual(before, holder.GetChild(0).localPosition);
        // After scattering, every proton must lie within 2 units of the holder on each axis.
        Assert.All(Enumerable.Range(0, 6), i =>
        {
            Vector3 p = holder.GetChild(i).localPosition;
            Assert.True(Mathf.Abs(p.x) <= 2 && Mathf.Abs(p.y) <= 2 && Mathf.Abs(p.z) <= 2);
        });
    }
}
