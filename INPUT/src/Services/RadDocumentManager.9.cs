using INPUT.Interfaces;

namespace INPUT.Services;

public partial class RadDocumentManager : IRadDocumentManager
{
}
