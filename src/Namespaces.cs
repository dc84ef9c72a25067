// Namespaces that some scripts import but that hold nothing of their own; declared so those usings resolve.
namespace BeautyEmpire { }
namespace GameResources { }
namespace DataStructure { }
namespace LayerHandle { }
namespace ItemHandle { }
