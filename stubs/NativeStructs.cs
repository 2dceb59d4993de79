// Stand-in for the native PDF engine's opaque structs: the engine is not part of this project, so
// each struct is empty and a pointer to one is a block of native memory that Module1 maps to its
// model object (see Module1.cs).
namespace IwH9Q { internal struct NativeDocument { } }
namespace IIVrSmKLZ3hE4 { internal struct NativeThumbnail { } }
namespace MCB7Kej4kQDLoM { internal struct NativeOutlineItem { } }
namespace uiTxNf5i { internal struct NativeSource { } }
namespace MRDZL { internal struct NativeElementHandle { } }
namespace bpL0ubby7w { internal struct NativeRenderDocument { } }
namespace NativeLibrary { internal struct NativePage { } }
namespace NativeOutlines { internal struct NativeOutline { } }
internal struct NativeHandleStruct { }
internal struct NativeRender { }
internal struct NativeElement { }
internal struct NativeNode { }
