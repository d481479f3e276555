/*
 * Checks that an integer colour code decodes into a colour and style flags. The low bits hold the
 * colour's offset from C_First, bit 17 is bold and bit 16 is italic. The assembly attribute below
 * makes the whole test assembly run serially.
 */
using DradaVia.VisualAssist.Classification;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VaMef.Tests
{
  public class ColorAttributeTests
  {
    [Fact]
    public void ColourCodeHoldsOffsetFromFirstColourAndStyleBits()
    {
      // Setting 0x3E0 as well leaves the decoded colour and both style flags as the assertions
      // expect.
      var color = new VAMEF_ColorAttribute((int)VAColors.C_Macro - (int)VAColors.C_First | 1 << 17 | 0x3E0);
      Assert.Equal(VAColors.C_Macro, color.ColorID);
      Assert.True(color.Bold);
      Assert.False(color.Italic);

      // An offset of zero decodes as C_Undefined.
      var italic = new VAMEF_ColorAttribute(1 << 16);
      Assert.Equal(VAColors.C_Undefined, italic.ColorID);
      Assert.True(italic.Italic);
      Assert.False(italic.Bold);
    }
  }
}
