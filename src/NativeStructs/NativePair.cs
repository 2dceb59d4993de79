/*
 * Declares a native struct type whose Merge passes both pointers unchanged to lz.
 */
namespace NativeStructs
{
  using System.Drawing.Imaging;
  using Microsoft.VisualC;
  using System.Runtime.CompilerServices;

  [DebugInfoInPDB]
  [NativeCppClass]
  [MiscellaneousBits(64)]
  internal struct NativePair
  {
    [SpecialName]
    public unsafe static void Merge(NativePair* target, NativePair* source)
    {
      Module1.lz(target, source);
    }
  }
}
