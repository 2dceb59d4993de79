// Stand-in for the native PDF engine's opaque structs: the engine is not part of this project, so
// each struct is empty and a pointer to one is a block of native memory that Module1 maps to its
// model object (see Module1.cs).

namespace NativeDocuments { internal struct NativeDocument { } }
namespace NativeThumbnails { internal struct NativeThumbnail { } }
namespace NativeOutlineItems { internal struct NativeOutlineItem { } }
namespace NativeSources { internal struct NativeSource { } }
namespace NativeElementHandles { internal struct NativeElementHandle { } }
namespace NativeRenderDocuments { internal struct NativeRenderDocument { } }
namespace NativeLibrary { internal struct NativePage { } }
namespace NativeOutlines { internal struct NativeOutline { } }
internal struct NativeHandleStruct { }
internal struct NativeRender { }
internal struct NativeElement { }
internal struct NativeNode { }
