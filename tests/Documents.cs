using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using CallbackReaders;
internal static unsafe class Documents
{
  // Two pages; the first holds a direct link, a named link, a text element and a plain one.
  internal const string Sample = @"page 10 2100 2970 90
word 200 200 600 300 Hello
word 650 200 1100 300 world
element 0 10.7 20 50.2 60.9 top -
element 1 200 400 800 500 - chapter
element 3 200 600 900 700 - - A caption
element 2 0 0 2100 100 - -
page 20 2970 2100 0
dest top 4 1 2 3 4 1.5 1 0 1
dest chapter 2 5 6 7 8 2 0 1 0
outline 0 - 10 0 - Contents
outline 1 0 10 1 top Introduction
outline 2 0 20 3 chapter Chapter one
";

  /// <summary>Opens a document in the native engine as a caller does, through CallbackBinaryReader.</summary>
  internal static void* Open(string text = Sample)
  {
    MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
    using(CallbackBinaryReader reader = new CallbackBinaryReader(stream))
      return Module1.OpenDocument(reader.GetCallbackPointer(), (int)stream.Length);
  }

  /// <summary>Whether the GCHandle in the owner's private field still holds its object.</summary>
  internal static bool Held(object owner, string field) =>
    ((GCHandle)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).IsAllocated;
}
