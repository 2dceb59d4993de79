/*
 * Exposes a rectangle area and a page number through get-only properties over private fields.
 */
namespace LinkRegions {

using System;
using System.Runtime.InteropServices;

internal class LinkRegion {
  private System.Drawing.Rectangle area;
  private int pageNumber;
  
  
  public System.Drawing.Rectangle Area {
    get {
      return area;
    }
  }
  
  public int PageNumber {
    get {
      return pageNumber;
    }
  }
}

}
