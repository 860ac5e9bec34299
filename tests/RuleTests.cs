using System.Linq;
using UnityEngine;
using Xunit;

// The plain rules the game rests on: triangulation, the ad lift, colours and monster sounds.
public class RuleTests
{
	static float Area(Vector3[] p, int[] t)
	{
		float sum = 0;
		for (int i = 0; i < t.Length; i += 3)
		{
			Vector3 a = p[t[i]], b = p[t[i + 1]], c = p[t[i + 2]];
			sum += Mathf.Abs((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) / 2f;
		}
		return sum;
	}

	[Fact]
	public void TriangulatorCoversEitherWindingAndConcaveOutlines()
	{
		var square = new[] { new Vector3(0, 0), new Vector3(2, 0), new Vector3(2, 2), new Vector3(0, 2) };
		Assert.Equal(4f, Area(square, new Triangulator(square).Triangulate()));
		var clockwise = square.Reverse().ToArray();
		Assert.Equal(4f, Area(clockwise, new Triangulator(clockwise).Triangulate()));
		// An L shape: 3 x 3 less its 2 x 2 corner, area 5, whose reflex corner must not be clipped.
		var ell = new[] { new Vector3(0, 0), new Vector3(3, 0), new Vector3(3, 1), new Vector3(1, 1), new Vector3(1, 3), new Vector3(0, 3) };
		int[] triangles = new Triangulator(ell).Triangulate();
		Assert.Equal(12, triangles.Length);
		Assert.Equal(5f, Area(ell, triangles), 3);
		Assert.Empty(new Triangulator(square.Take(2).ToArray()).Triangulate());
	}

	[Fact]
	public void AdLiftCountsOnlyTheBannerPartOutsideTheLetterbox()
	{
		using (new GameRun())
		{
			// The design aspect: 50 dp at 320 dpi is 100 px, half a logical unit each.
			Assert.Equal(50f, AdArrangementUtil.GetTrueLiftValue(50f), 3);
			Assert.Equal(30f, AdArrangementUtil.GetTrueLiftValue(30f), 3);
			// Side bars (a wider screen): 568 px carry the 568 design units, so 100 px lift 100.
			Screen.SetResolution(1136, 568, true);
			Assert.Equal(100f, AdArrangementUtil.GetTrueLiftValue(50f), 3);
			// Bottom bar of 32 px leaves 68 px of the banner to lift over, at half a unit a pixel.
			Screen.SetResolution(640, 1200, true);
			Assert.Equal(34f, AdArrangementUtil.GetTrueLiftValue(50f), 3);
			// Bars of 232 px cover the whole banner.
			Screen.SetResolution(640, 1600, true);
			Assert.Equal(0f, AdArrangementUtil.GetTrueLiftValue(50f));
		}
	}

	[Fact]
	public void HexToColorReadsSixAndEightDigitLayouts()
	{
		Assert.Equal(new Color32(0xA1, 0x92, 0x69, 0x33), (Color32)UISettings.HexToColor(0xA1926933));
		Assert.Equal(new Color32(0xE5, 0x23, 0x56, 0xFF), (Color32)UISettings.HexToColor(0xE52356));
		// A zero red byte makes an eight-digit value read as six digits.
		Assert.Equal(new Color32(0xFF, 0x00, 0xFF, 0xFF), (Color32)UISettings.HexToColor(0x00FF00FF));
	}

	[Fact]
	public void MonsterSoundsRepeatForTheSameStageAndBlock()
	{
		var block = new BlockData { blockNo = 5 };
		var first = MonsterSEResolver.resolve(block, 3);
		Random.value.ToString();
		Assert.Equal(first, MonsterSEResolver.resolve(block, 3));
		Assert.Equal(MonsterSEResolver.resolveLast(block, 2), MonsterSEResolver.resolveLast(new BlockData { blockNo = 9 }, 2));
		Assert.Contains(Enumerable.Range(1, 30).Select(n => MonsterSEResolver.resolve(new BlockData { blockNo = n }, 1)).Distinct(), s => s != first);
	}
}
