/*
 * A generic list with no added members; it holds outline item children.
 */
namespace EvreVik.PDFtoText.Converter.Trial {

using Outlines;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Reflection.DefaultMember("Item")]
internal class OutlineItemCollection<T> : System.Collections.Generic.List<T> {
  
}

}
