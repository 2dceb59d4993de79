/*
 * Exposes a stored rectangle and rotation through read-only getters.
 */
namespace Pages
{
  using System.Drawing;

  internal class PageMetrics
  {
    private Rectangle bounds;
    private int rotation;

    public Rectangle Bounds {
      get {
        return this.bounds;
      }
    }

    public int Rotation {
      get {
        return this.rotation;
      }
    }
  }
}
