/*
 * These tests run RedThreeLogic's play rules as xUnit facts. They check whether a set of cards can
 * be played, whether it beats the previous play for a given player count, the rules for showing
 * cards and for the first play, and the order of suggested plays. A last fact checks how
 * TextGradientColor tints a mesh. Card sets are built with C, and Beats passes only when
 * CanPlayCards and CanPlayCardsWithTwo both accept.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Each call builds a fresh list, so no assert shares or changes another's input.
    /// </summary>
    static List<byte> C(params byte[] ids)
    {
        return new List<byte>(ids);
    }

    static bool Beats(List<byte> cards, List<byte> last, byte players = 5)
    {
        return RedThreeLogic.CanPlayCards(cards) && RedThreeLogic.CanPlayCardsWithTwo(cards, last, players);
    }

    [Fact]
    public void APlayIsOneRankAndBeatsTheLastBySizeBombOrJokerPair()
    {
        Assert.True(RedThreeLogic.CanPlayCards(C(16, 17, 18)));
        Assert.False(RedThreeLogic.CanPlayCards(C(16, 20)));
        // An empty selection is never a playable set.
        Assert.False(RedThreeLogic.CanPlayCards(C()));

        Assert.True(Beats(C(20, 21), C(16, 17)));
        Assert.False(Beats(C(16, 17), C(20, 21)));
        Assert.False(Beats(C(20, 21), C(16)));
        Assert.False(Beats(C(20), C(16, 17)));
        Assert.True(Beats(C(24, 25, 26), C(48, 49)));
        Assert.True(Beats(C(52, 53), C(12, 13, 14, 15)));
        Assert.False(Beats(C(8, 9, 10, 11), C(52, 53)));
        Assert.Empty(RedThreeLogic.GetPlayCardsWithTwo(C(8, 9, 10, 11, 0), C(52, 53), 5));
    }

    [Fact]
    public void EqualSizedSetsCompareByTheirLargestCard()
    {
        Assert.True(Beats(C(10, 8, 9), C(12, 13, 14)));
        Assert.False(Beats(C(12, 13, 14), C(10, 8, 9)));
        Assert.False(Beats(C(10, 8, 9), C(12, 13, 14), 4));
        Assert.False(Beats(C(8), C(9)));
    }

    [Fact]
    public void ShowingThreesMustIncludeTheHeartThreeAndTheFirstPlayTheHeartFive()
    {
        Assert.False(RedThreeLogic.CanRerasise(C(8, 10, 20), C(10)));
        Assert.True(RedThreeLogic.CanRerasise(C(8, 10, 20), C(8, 10)));
        Assert.True(RedThreeLogic.CanRerasise(C(10, 11, 20), C(10)));
        // An empty selection fails even though the hand contains cards.
        Assert.False(RedThreeLogic.CanRerasise(C(8, 10, 20), C()));

        Assert.False(RedThreeLogic.CanFirstOutCard(C(16, 17, 20), C(17)));
        Assert.True(RedThreeLogic.CanFirstOutCard(C(16, 17, 20), C(16, 17)));
        Assert.True(RedThreeLogic.CanFirstOutCard(C(17, 18, 20), C(17)));
        Assert.False(RedThreeLogic.CanFirstOutCard(C(16, 17, 20), C()));
    }

    [Fact]
    public void TipsOfferTheSmallestBeatingSetsFirstThenBombsThenTheJokerPair()
    {
        List<byte> hand = C(53, 52, 33, 32, 28, 26, 25, 24, 20);
        // Candidate cards are filtered first; GetCanPlayCardsFormat then groups them into tips in
        // the order asserted below.
        List<byte> canPlay = RedThreeLogic.GetPlayCardsWithTwo(hand, C(16), 5);

        List<List<byte>> tips = RedThreeLogic.GetCanPlayCardsFormat(canPlay, C(16), 5);

        Assert.Equal(new[] { C(20), C(28), C(26, 25, 24), C(53, 52) }, tips);
    }

    [Fact]
    public void TextGradientColorTintsAMeshFromBottomToTop()
    {
        VertexHelper vh = new VertexHelper();
        List<UIVertex> quad = new List<UIVertex>();
        // Six vertices make two triangles spanning y from 0 to 20, and the last vertex sits at y =
        // 5.
        foreach (float[] p in new[] { new[] { 0f, 0f }, new[] { 0f, 20f }, new[] { 10f, 20f }, new[] { 10f, 20f }, new[] { 10f, 0f }, new[] { 0f, 5f } })
        {
            quad.Add(new UIVertex { position = new Vector3(p[0], p[1], 0), color = new Color32(9, 9, 9, 9) });
        }
        vh.AddUIVertexTriangleStream(quad);

        new GameObject("gradient").AddComponent<TextGradientColor>().ModifyMesh(vh);

        List<UIVertex> tinted = new List<UIVertex>();
        vh.GetUIVertexStream(tinted);
        // Red follows height from 0 at the bottom to 255 at the top; at y = 5, 5/20 × 255 = 63.75,
        // which is stored as 63.
        Assert.Equal(new byte[] { 0, 255, 255, 255, 0, 63 }, tinted.ConvertAll(v => v.color.r));
        // Alpha ends at 255 even though every input vertex had alpha 9.
        Assert.Equal(new byte[] { 255, 255, 255, 255, 255, 255 }, tinted.ConvertAll(v => v.color.a));
        // Positions are left unchanged; only the colours are rewritten.
        Assert.Equal(new float[] { 0, 20, 20, 20, 0, 5 }, tinted.ConvertAll(v => v.position.y));
    }
}
