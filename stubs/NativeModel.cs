// Stand-in for the native PDF engine's document model: what the engine would read out of a PDF,
// read here from a plain text document, one item a line (fields split by spaces; text comes last):
//   page <id> <width> <height> <rotation>                 sizes in tenths of a millimetre
//   word <left> <top> <right> <bottom> <text>               on the last page
//   element <kind> <left> <top> <right> <bottom> <destination|-> <name|-> [text]   on the last page
//   dest <name> <kind> <x> <y> <width> <height> <zoom> <visible> <locked> <hidden>
//   outline <id> <parent id|-> <page id> <kind> <destination|-> <title>
//     item 0 is the root that callers open; it is there, empty, even when no line names it, and a line for it replaces it;
//     a parent's line comes before its children's.
// Lines starting with # are comments.

namespace NativeModel
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  internal sealed class DestinationModel
  {
    public int Kind;
    public double X, Y, Width, Height, Zoom;
    public bool Visible, Locked, Hidden;
  }
  internal sealed class WordModel
  {
    public double Left, Top, Right, Bottom;
    public string Text;
    public bool Contains(double x, double y) => x >= Left && x <= Right && y >= Top && y <= Bottom;
  }
  internal sealed class ElementModel
  {
    public int Kind;
    public double Left, Top, Right, Bottom;
    public string TargetName, Name, Text;
    public DestinationModel Target;
  }
  internal sealed class PageModel
  {
    public int Id, Index, Rotation;
    public double Width, Height;
    public readonly List<WordModel> Words = new List<WordModel>();
    public readonly List<ElementModel> Elements = new List<ElementModel>();
    public string Text => TextOf(Words);
    public string TextIn(double left, double top, double right, double bottom) =>
      TextOf(Words.Where(w => w.Left >= left && w.Top >= top && w.Right <= right && w.Bottom <= bottom));
    private static string TextOf(IEnumerable<WordModel> words) => string.Join(" ", words.Select(w => w.Text));
  }
  internal sealed class OutlineModel
  {
    public int Id, PageId, Kind;
    public string TargetName, Title;
    public DestinationModel Target;
    public readonly List<int> Children = new List<int>();
  }
  internal sealed class DocumentModel
  {
    public readonly List<PageModel> Pages = new List<PageModel>();
    public readonly Dictionary<int, OutlineModel> Outlines = new Dictionary<int, OutlineModel> { [0] = new OutlineModel { Title = "" } };
    public readonly Dictionary<string, DestinationModel> Destinations = new Dictionary<string, DestinationModel>();
    public PageModel PageAt(int index) => index >= 0 && index < Pages.Count ? Pages[index] : null;
    /// <summary>The 1-based number of the page with this id, or 0 when no page has it.</summary>
    public int PageNumber(int pageId) => Pages.FindIndex(p => p.Id == pageId) + 1;
    public DestinationModel Destination(string name) =>
      name != null && Destinations.TryGetValue(name, out DestinationModel d) ? d : null;
    public static DocumentModel Parse(string text)
    {
      DocumentModel document = new DocumentModel();
      PageModel page = null;
      foreach(string raw in text.Split('\n'))
      {
        string line = raw.Trim();
        if(line.Length == 0 || line[0] == '#')
          continue;
        string[] f;
        switch(line.Split(' ')[0])
        {
          case "page":
            f = Fields(line, 5);
            page = new PageModel { Id = Int(f[1]), Width = Num(f[2]), Height = Num(f[3]), Rotation = Int(f[4]), Index = document.Pages.Count };
            document.Pages.Add(page);
            break;
          case "word":
            f = Fields(line, 6);
            page.Words.Add(new WordModel { Left = Num(f[1]), Top = Num(f[2]), Right = Num(f[3]), Bottom = Num(f[4]), Text = f[5] });
            break;
          case "element":
            f = Fields(line, 9);
            page.Elements.Add(new ElementModel { Kind = Int(f[1]), Left = Num(f[2]), Top = Num(f[3]), Right = Num(f[4]), Bottom = Num(f[5]),
              TargetName = Name(f[6]), Name = Name(f[7]), Text = f.Length > 8 ? f[8] : null });
            break;
          case "dest":
            f = Fields(line, 11);
            document.Destinations[f[1]] = new DestinationModel { Kind = Int(f[2]), X = Num(f[3]), Y = Num(f[4]), Width = Num(f[5]), Height = Num(f[6]),
              Zoom = Num(f[7]), Visible = f[8] == "1", Locked = f[9] == "1", Hidden = f[10] == "1" };
            break;
          case "outline":
            f = Fields(line, 7);
            OutlineModel outline = new OutlineModel { Id = Int(f[1]), PageId = Int(f[3]), Kind = Int(f[4]), TargetName = Name(f[5]), Title = f[6] };
            document.Outlines[outline.Id] = outline;
            if(f[2] != "-")
              document.Outlines[Int(f[2])].Children.Add(outline.Id);
            break;
          default:
            throw new FormatException("Unknown line: " + line);
        }
      }
      foreach(ElementModel element in document.Pages.SelectMany(p => p.Elements))
        element.Target = document.Destination(element.TargetName);
      foreach(OutlineModel outline in document.Outlines.Values)
        outline.Target = document.Destination(outline.TargetName);
      return document;
    }
    private static string[] Fields(string line, int count) => line.Split(new[] { ' ' }, count, StringSplitOptions.RemoveEmptyEntries);
    private static string Name(string field) => field == "-" ? null : field;
    private static int Int(string field) => int.Parse(field, CultureInfo.InvariantCulture);
    private static double Num(string field) => double.Parse(field, CultureInfo.InvariantCulture);
  }
}
